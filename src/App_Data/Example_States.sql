CREATE TABLE StateSite (See int, Date date);
