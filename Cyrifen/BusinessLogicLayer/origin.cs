/*
 * Holds one origin record, made of id, name and code, in static fields and writes it to
 * origin_master. Call getoriginid to set originid to the next number before saveorigin inserts the
 * three values. updateorigin changes the name and code of the row whose id is originid. Every
 * caller shares these static fields, and re keeps the result returned by the last write.
 */
using System;
using System.Text;
using Cyrifen.DataLayer;
using System.Data.SqlClient;
namespace Cyrifen.BusinessLogicLayer
{
    public static class origin
    {
        private static SqlHandler databasehandle = new SqlHandler();
        public static string originid;
        public static string originname;
        public static string origincode;
        public static int re;
       



        public static string OriginID
        {
            get
            {
                return originid;
            }
            set
            {
                originid = value;
            }
        }
        public static string OriginName
        {
            get
            {
                return originname;
            }
            set
            {
                originname = value;
            }
        }
        public static string OriginCode
        {
            get
            {
                return origincode;
            }
            set
            {
                origincode = value;
            }
        }
       
        public static string getoriginid()
        {
            string id;
            SqlDataReader dr = databasehandle.ExecuteReader("select max(origin_id) from origin_master", "query");
            dr.Read();
            id = dr.GetString(0);
            databasehandle.CloseReader();
            databasehandle.CloseConnection();

            // The stored maximum is parsed as Int16 and one is added, so "20" gives "21"; values
            // above 32767 throw.
            originid = Convert.ToString(Convert.ToInt16(id) + 1);

            return originid;
        }

        public static void saveorigin()
        {
            string command;

            command = "insert into origin_master values(";
            command = command + Convert.ToInt16(originid) + ",'";
            // Quotes in the name and code are doubled so they stay inside the SQL literals, and
            // nulls become empty text.
            command = command + (originname ?? "").Replace("'", "''") + "','";
            command = command + (origincode ?? "").Replace("'", "''") + "')";
            re = databasehandle.ExecuteNonQuery(command, "query");
        }

        public static void updateorigin()
        {
            string command;

            command = "update origin_master set origin_name='" + (originname ?? "").Replace("'", "''") + "',origin_code='" + (origincode ?? "").Replace("'", "''") + "' ";
            // A null originid converts to 0, which then selects the row with id 0.
            command = command + "where origin_id=" + Convert.ToInt16(originid);
            re = databasehandle.ExecuteNonQuery(command, "query");

        }

    }
}
