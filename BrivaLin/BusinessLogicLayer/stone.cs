/*
 * Holds one stone type record in static fields and writes it to stonetype_master. getstoneid puts
 * the next id into stoneid, and savestone inserts the id, name and code. updatestone rewrites the
 * name and code of the row whose stonetype_id is stoneid. stonename is set only through its public
 * field, and all callers share these values.
 */
using System;
using System.Linq;
using System.Text;
using Cyrifen.DataLayer;
using System.Data.SqlClient;


namespace BrivaLin.BusinessLogicLayer
{
    public static class stone
    {
        private static SqlHandler databasehandle = new SqlHandler();
        public static string stoneid, stonename,stonecode;

        public static int re;

        public static string StoneId
        {
            get { return stoneid; }
            set { stoneid = value; }
        }
        public static string StoneCode
        {
            get { return stonecode; }
            set { stonecode = value; }
        }
        public static string getstoneid()
        {
            string id;
            SqlDataReader reader = databasehandle.ExecuteReader("select max(stonetype_id) from stonetype_master", "query");
            reader.Read();
            id = reader.GetString(0);
            databasehandle.CloseReader();
            databasehandle.CloseConnection();
            // The next id is max plus one: "5" gives "6", kept in stoneid for savestone.
            stoneid = Convert.ToString((Convert.ToInt16(id)) + 1);
            return stoneid;

        }
        public static void savestone()
        {
            string query;
            // The values follow the table's column order: id, name, code.
            query = "insert into stonetype_master values(" + Convert.ToInt16(stoneid) + ",'" + SqlText.Escape(stonename) + "','" +
                SqlText.Escape(stonecode) + "')";
            re = databasehandle.ExecuteNonQuery(query, "query");

        }
        public static void updatestone() 
        {
        string query;
        query="update stonetype_master set stonetype_name='" + SqlText.Escape(stonename) + "',stonetype_code='" + SqlText.Escape(stonecode) + "' ";
        // stoneid must parse as Int16; re gets the ExecuteNonQuery result.
        query=query + "where stonetype_id=" + Convert.ToInt16(stoneid);
        re = databasehandle.ExecuteNonQuery(query, "query");
     
        }


    }
}
