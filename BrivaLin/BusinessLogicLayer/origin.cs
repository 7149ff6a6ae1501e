/*
 * Holds one origin record (id, name and code) in static fields and writes it to origin_master.
 * getoriginid puts the next id into originid. saveorigin inserts the three fields as a new row.
 * updateorigin rewrites the name and code of the row whose id is originid. Callers set the
 * properties before each call, and all of them share the same fields.
 */
using System;
using System.Linq;
using System.Text;
using Cyrifen.DataLayer;
using System.Data.SqlClient;

namespace BrivaLin.BusinessLogicLayer
{
    public static class origin
    {
        private static SqlHandler databasehandle = new SqlHandler();
        public static string originid, originname,origincode;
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
            SqlDataReader reader = databasehandle.ExecuteReader("select max(origin_id) from origin_master", "query");
            reader.Read();
            id = reader.GetString(0);
            databasehandle.CloseReader();
            databasehandle.CloseConnection();
            // The next id is max plus one: "20" gives "21". It stays in originid, so saveorigin
            // can run next.
            originid = Convert.ToString((Convert.ToInt16(id)) + 1);
            return originid;

        }
        public static void saveorigin()
        {
            string query;
            // The values are positional (id, name, code), and the name and code are escaped and
            // quoted.
            query = "insert into origin_master values(" + Convert.ToInt16(originid) + ",'" + SqlText.Escape(originname) + "','" + SqlText.Escape(origincode) + "')";
            re = databasehandle.ExecuteNonQuery(query, "query");

        }
        public static void updateorigin()
        {
            string query;
            query = "update origin_master set origin_name='" + SqlText.Escape(originname) + "',origin_code='" + SqlText.Escape(origincode) + "' ";
            // The id is inserted unquoted after Int16 parsing; re keeps the count that
            // ExecuteNonQuery reports.
            query = query + "where origin_id=" + Convert.ToInt16(originid);
            re = databasehandle.ExecuteNonQuery(query, "query");

        }

    }
}
