#!/bin/bash
# Builds the site and serves it on http://127.0.0.1:8080/: the SQL Server stand-in on 127.0.0.1:1433
# with the database file $1 (default run/Example_States.db), fastcgi-mono-server4 serving src/ and
# nginx in front of it. Stopping this command stops all three.
set -e
cd "$(dirname "$0")"
mkdir -p run
dotnet build -nologo -v q src
mcs -r:Mono.Data.Sqlite -r:System.Data -out:run/SqlServerStandIn.exe stubs/SqlServerStandIn.cs
trap 'kill $(jobs -p) 2>/dev/null' EXIT
mono run/SqlServerStandIn.exe "${1:-run/Example_States.db}" src/App_Data/Example_States.sql &
fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:9000 &
nginx -p "$PWD/run" -c "$PWD/nginx.conf" -g 'daemon off;' &
wait -n
