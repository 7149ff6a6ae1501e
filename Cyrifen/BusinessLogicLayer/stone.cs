/*
 * Holds one stone type record in static fields and writes it to stonetype_master. getstoneid sets
 * stoneid to one past the current maximum stonetype_id, and savestone inserts stoneid, stonename
 * and stonecode. updatestone rewrites the name and code for that id. stonename has no property, so
 * callers set the public field directly; all fields are shared by every caller, and re keeps the
 * last write result.
 */
using System;
using System.Text;
using Cyrifen.DataLayer;
using System.Data.SqlClient;
namespace Cyrifen.BusinessLogicLayer
{
    public static class stone
    {
        private static SqlHandler databasehandle = new SqlHandler();
        public static string stoneid;
        public static string stonename;
        public static string stonecode;
        public static int re;
       



        public static string StoneId
        {
            get
            {
                return stoneid;
            }
            set
            {
                stoneid = value;
            }
        }
        public static string StoneCode
        {
            get
            {
                return stonecode;
            }
            set
            {
                stonecode = value;
            }
        }
       
        public static string getstoneid()
        {
            string id;
            SqlDataReader dr = databasehandle.ExecuteReader("select max(stonetype_id) from stonetype_master", "query");
            dr.Read();
            id = dr.GetString(0);
            databasehandle.CloseReader();
            databasehandle.CloseConnection();

            // The maximum is parsed as Int16 and raised by one, so "14" gives "15"; text above
            // 32767 throws.
            stoneid = Convert.ToString(Convert.ToInt16(id) + 1);

            return stoneid;
        }

        public static void savestone()
        {
            string command;

            command = "insert into stonetype_master values(";
            command = command + Convert.ToInt16(stoneid) + ",'";
            // If stonename was never set, it is null and is stored as an empty name.
            command = command + (stonename ?? "").Replace("'", "''") + "','";
            command = command + (stonecode ?? "").Replace("'", "''") + "')";
            re = databasehandle.ExecuteNonQuery(command, "query");
        }

        public static void updatestone()
        {
            string command;

            command = "update stonetype_master set stonetype_name='" + (stonename ?? "").Replace("'", "''") + "',stonetype_code='" + (stonecode ?? "").Replace("'", "''") + "' ";
            // The row is chosen by stoneid; a null value converts to 0.
            command = command + "where stonetype_id=" + Convert.ToInt16(stoneid);
            re = databasehandle.ExecuteNonQuery(command, "query");

        }


    }
}
