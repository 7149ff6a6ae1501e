/*
 * Keeps one seive record in static fields and writes it to seive_master. For a new row, a caller
 * calls getseiveid to load the next id into seiveid, sets SeiveName, then calls saveseive. For an
 * edit, it sets SeiveId and SeiveName and calls updateseive. Every caller in the process shares
 * these fields.
 */
using System;
using System.Linq;
using System.Text;
using Cyrifen.DataLayer;
using System.Data.SqlClient;

namespace BrivaLin.BusinessLogicLayer
{
    public static class seive
    {
        private static SqlHandler databasehandle = new SqlHandler();
        public static string seiveid, seivename;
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
            get { return seivename; }
            set { seivename = value; }
        }

        
        public static string getseiveid()
        {
            string id;
            SqlDataReader reader = databasehandle.ExecuteReader("select max(seive_id) from seive_master", "query");
            reader.Read();
            id = reader.GetString(0);
            databasehandle.CloseReader();
            databasehandle.CloseConnection();
            // The largest id is parsed as Int16 and raised by one, so a max of "41" gives "42". An
            // id text beyond 32767 throws OverflowException here or in saveseive.
            seiveid = Convert.ToString((Convert.ToInt16(id)) + 1);
            return seiveid;
            
        }
        public static void saveseive()
        {
            string query;
            // Values are positional, so they must follow seive_master's column order; re keeps
            // what ExecuteNonQuery returns.
            query = "insert into seive_master values(" + Convert.ToInt16(seiveid) + ",'" + SqlText.Escape(seivename) + "')";
            re = databasehandle.ExecuteNonQuery(query, "query");

        }

        public static void updateseive() 
        {
            
            string query;
            query = "update seive_master set seive_name='" + SqlText.Escape(seivename) + "' ";
            query = query + "where seive_id=" + Convert.ToInt16(seiveid);
            re = databasehandle.ExecuteNonQuery(query, "query");
        }
    }
}
