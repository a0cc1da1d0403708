/*
 * Records and reports daily visit counts in a StateSite table holding one row per calendar date.
 * SeeSite adds one to today's See value, or inserts the row with See 1 when CheckDate finds none
 * yet. GetState reads the overall total with today's and yesterday's counts. Each method opens its
 * own connection from the shared ConnectionString.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using System.Runtime.CompilerServices;

namespace OnlineUserInAsp
{
    public class StateSite
    {
        /// <summary>
        /// True when any row exists for today's date, so SeeSite chooses between update and insert.
        /// </summary>
        static private bool CheckDate()
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                string query = "Select * From StateSite Where Date=@Date";
                SqlCommand cmd = new SqlCommand(query, conn);
                // DateTime.Now.Date drops the time of day, so rows match on the calendar day
                // alone.
                cmd.Parameters.AddWithValue("@Date", DateTime.Now.Date);
                conn.Open();
                SqlDataReader dr = cmd.ExecuteReader();
                if (dr.Read())
                    return true;
                else
                    return false;
            }
        }
        [MethodImpl(MethodImplOptions.Synchronized)]   // one check and insert at a time: a day gets one row
        static public void SeeSite()
        {
            SqlConnection conn = new SqlConnection(ConnectionString);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            if (CheckDate())
            {
                 cmd.CommandText = "Update StateSite Set See+=1 Where Date=@Date";
                 cmd.Parameters.AddWithValue("@Date", DateTime.Now.Date);
                
            }
            else
            {
                cmd.CommandText = "Insert Into StateSite (See,Date) Values (@See,@Date)";
                cmd.Parameters.AddWithValue("@See", 1);
                cmd.Parameters.AddWithValue("@Date", DateTime.Now.Date);
            }

            conn.Open();
            cmd.ExecuteNonQuery();
            conn.Close();

        }
        /// <summary>
        /// The outer SUM covers every row, and each subquery reads one date's See. The subqueries
        /// need at most one row per date, which SeeSite's synchronized insert keeps. For example,
        /// with no row for yesterday, Last comes back as DBNull while All and Now still fill.
        /// </summary>
        static public DataSet GetState()
        {
            SqlConnection conn = new SqlConnection(ConnectionString);
            string query = "select sum(See) as[All] ," + "(select See from StateSite where Date=@Now)as[Now],"
                          + "(select See from StateSite where Date=@Last)as[Last] From StateSite";
            SqlDataAdapter adapter = new SqlDataAdapter(query, conn);
            adapter.SelectCommand.Parameters.AddWithValue("@Now", DateTime.Now.Date);
            adapter.SelectCommand.Parameters.AddWithValue("@Last", DateTime.Now.Date.AddDays(-1));
            DataSet ds = new DataSet();
            adapter.Fill(ds);
            return ds;
        }




        private static string ConnectionString = "Data Source=.;Initial Catalog=Example_States;User ID=sa;Password=YOUR_PASSWORD";
        
    }
    
}
