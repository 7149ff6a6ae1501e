/*
 * Holds one country record in static fields and writes it to country_master. getcountryid stores
 * the next id in countryid. savecountry inserts countryid and countryname as a new row.
 * updatecountry renames the row whose id is countryid. All callers share these fields, so the id
 * and name must be set just before each call.
 */
using System;
using System.Linq;
using System.Text;
using Cyrifen.DataLayer;
using System.Data.SqlClient;

namespace BrivaLin.BusinessLogicLayer
{
    public static class country
    {
        private static SqlHandler databasehandle = new SqlHandler();
        public static string countryid, countryname;
        public static int re;
        public static string CountryId
        {
            get
            {
                return countryid;
            }
            set
            {
                countryid = value;
            }
        }


        public static string CountryName
        {
            get { return countryname; }
            set { countryname = value; }
        }


        
               

        public static string getcountryid()
        {
            string id;
            SqlDataReader reader = databasehandle.ExecuteReader("select max(country_id) from country_master", "query");
            reader.Read();
            id = reader.GetString(0);
            databasehandle.CloseReader();
            databasehandle.CloseConnection();
            // Max plus one: "12" becomes 12 as Int16, then 13, then "13".
            countryid = Convert.ToString((Convert.ToInt16(id)) + 1);
            return countryid;
            
        }
        public static void savecountry()
        {
            string query;
            // Values go in by position, with the id first and then the name.
            query = "insert into country_master values(" + Convert.ToInt16(countryid) + ",'" + SqlText.Escape(countryname) + "')";
            re = databasehandle.ExecuteNonQuery(query, "query");

        }
        public static void updatecountry() 
        {
            
            string query;
            query = "update country_master set country_name='" + SqlText.Escape(countryname) + "' ";
            // Only the row matching countryid changes, and re gets the ExecuteNonQuery result.
            query = query + "where country_id=" + Convert.ToInt16(countryid);
            re = databasehandle.ExecuteNonQuery(query, "query");
        }
    }
}
