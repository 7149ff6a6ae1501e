/*
 * Holds one city record in static fields and writes it to city_master, resolving the country by
 * its name. getcityid sets cityid to one past the current maximum. savecity and updatecity first
 * look up country_id in country_master for countryname, which is exposed as CountyName, and store
 * that number with the city. All state is static and shared by every caller, and re receives the
 * result of the last insert or update.
 */
using System;
using System.Text;
using Cyrifen.DataLayer;
using System.Data.SqlClient;
namespace Cyrifen.BusinessLogicLayer
{
    public static class city
    {
        private static SqlHandler databasehandle = new SqlHandler();
        public static string cityid;
        public static string cityname;
        public static string countryname;
        public static int re;
        



        public static string CityId
        {
            get
            {
                return cityid;
            }
            set
            {
                cityid = value;
            }
        }
        public static string CityName
        {
            get
            {
                return cityname;
            }
            set
            {
                cityname = value;
            }
        }
        public static string CountyName
        {
            get
            {
                return countryname;
            }
            set
            {
                countryname = value;
            }
        }
       
        public static string getcityid()
        {
            string id;
            SqlDataReader dr = databasehandle.ExecuteReader("select max(city_id) from city_master", "query");
            dr.Read();
            id = dr.GetString(0);
            databasehandle.CloseReader();
            databasehandle.CloseConnection();

            // The next id is the maximum plus one, so "9" gives "10". A value outside the Int16
            // range throws.
            cityid = Convert.ToString(Convert.ToInt16(id) + 1);

            return cityid;
        }

        public static void savecity()
        {
            string command;
            int country_id;
            // If no country has exactly this name, Read returns false and the following GetString
            // throws, so no city row is written.
            SqlDataReader dr = databasehandle.ExecuteReader("select country_id from country_master where country_name='" + (countryname ?? "").Replace("'", "''") + "'", "query");
            dr.Read();
            // country_id is read as text, parsed as Int16 and appended unquoted to the statement.
            country_id = Convert.ToInt16(dr.GetString(0));

            command = "insert into city_master values(";
            command = command + Convert.ToInt16(cityid) + ",'";
            command = command + (cityname ?? "").Replace("'", "''") + "',";
            command = command + country_id + ")";
            re = databasehandle.ExecuteNonQuery(command, "query");
        }

        public static void updatecity()
        {
            string command;
            int country_id;

            SqlDataReader dr = databasehandle.ExecuteReader("select country_id from country_master where country_name='" + (countryname ?? "").Replace("'", "''") + "'", "query");
            dr.Read();
            country_id = Convert.ToInt16(dr.GetString(0));


            // Both the name and the country are rewritten. The row is chosen by cityid, which must
            // already hold the city's id.
            command = "update city_master set city_name='" + (cityname ?? "").Replace("'", "''") + "',country_id=" + country_id + " ";
            command = command + "where city_id=" + Convert.ToInt16(cityid);
            re = databasehandle.ExecuteNonQuery(command, "query");

        }

    }
}
