/*
 * Holds one sieve record, with only an id and a name, in static fields and writes it to
 * seive_master. getseiveid puts the next id, one above the current maximum, into seiveid for
 * saveseive to insert. updateseive renames the row matching seiveid. The fields are static, so
 * every caller shares one current record, and re keeps the last write result.
 */
using System;
using System.Text;
using Cyrifen.DataLayer;
using System.Data.SqlClient;
namespace Cyrifen.BusinessLogicLayer
{
    public static class seive
    {
        private static SqlHandler databasehandle = new SqlHandler();
        public static string seiveid;
        public static string seivename;
        public static int re;
        


        public static string SeiveId
        {
            get
            {
                return seiveid;
            }
            set
            {
                seiveid = value;
            }
        }
        public static string SeiveName
        {
            get
            {
                return seivename;
            }
            set
            {
                seivename = value;
            }
        }
       
        public static string getseiveid()
        {
            string id;
            SqlDataReader dr = databasehandle.ExecuteReader("select max(seive_id) from seive_master", "query");
            dr.Read();
            id = dr.GetString(0);
            databasehandle.CloseReader();
            databasehandle.CloseConnection();

            // The maximum is parsed as Int16 and raised by one, so "5" becomes "6".
            seiveid = Convert.ToString(Convert.ToInt16(id) + 1);

            return seiveid;
        }

        public static void saveseive()
        {
            string command;

            command = "insert into seive_master values(";
            command = command + Convert.ToInt16(seiveid) + ",'";
            // The name is quoted with inner quotes doubled; a null name is stored as an empty
            // string.
            command = command + (seivename ?? "").Replace("'", "''") + "')";
            re = databasehandle.ExecuteNonQuery(command, "query");
        }

        public static void updateseive()
        {
            string command;

            command = "update seive_master set seive_name='" + (seivename ?? "").Replace("'", "''") + "' ";
            // A null seiveid converts to 0 and targets id 0.
            command = command + "where seive_id=" + Convert.ToInt16(seiveid);
            re = databasehandle.ExecuteNonQuery(command, "query");

        }


    }
}
