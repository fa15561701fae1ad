/*
 * Runs raw SQL text against a fixed local database with a 20-second connect timeout. One method
 * returns rows and the other reports whether a non-query statement ran. Both open a new connection
 * per call and turn any exception into an empty or false result.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Data.Common;

namespace MasterInfo
{
    public static class wDatabaseManager
    {
        private static string connectionString = "user id=sa;password=YOUR_DB_PASSWORD;server=localhost;database=PrintMaster;connection timeout=20";

        /// <summary>
        /// Returns every row the reader yields. Any failure, whether on connect or in the query,
        /// returns the rows gathered so far, so an empty list does not tell failure from no rows.
        /// </summary>
        public static List<DbDataRecord> ReadDBQuery(string query)
        {
            List<DbDataRecord> results = new List<DbDataRecord>();
            try
            {
                SqlConnection conn = new SqlConnection(connectionString);
                conn.Open();
                SqlCommand cmd = new SqlCommand();
                // The query text is run exactly as passed, with no parameters.
                cmd.CommandText = query;
                cmd.CommandType = CommandType.Text;
                cmd.Connection = conn;

                SqlDataReader sqlReader = cmd.ExecuteReader();
                if (sqlReader.HasRows)
                {
                    foreach (DbDataRecord record in sqlReader)
                    {
                        results.Add(record);
                    }
                }
                conn.Close();
                return results;
            }
            catch (Exception ex)
            {
                return results;
            }
        }
        /// <summary>
        /// Returns true only when ExecuteNonQuery finishes without throwing. Connection and
        /// execution errors both give false.
        /// </summary>
        public static bool ExecuteDBQuery(string query)
        {
            bool written = false;
            try
            {
                SqlConnection conn = new SqlConnection(connectionString);
                conn.Open();
                if (conn != null)
                {
                    SqlCommand com = new SqlCommand(query, conn);
                    try
                    {
                        com.ExecuteNonQuery();
                        written = true;
                        // Holds the call for one second after a successful statement, before the
                        // connection closes.
                        System.Threading.Thread.Sleep(1000);
                    }
                    catch (Exception ex) { /*error writing to database*/ }
                    conn.Close();
                    conn.Dispose();
                }
                else
                {
                    conn.Close();
                    conn.Dispose();
                }
            }
            catch (Exception ex) { /*error connecting to database*/ }
            return written;
        }
    }
}
