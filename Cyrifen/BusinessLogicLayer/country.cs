/*
 * Holds one country record in static fields and writes it to country_master. getcountryid must
 * run, or countryid must be set, before savecountry, because the insert uses countryid as the new
 * key. updatecountry renames the row whose id is countryid. The fields are shared by every caller
 * of the class.
 */
using System;
using System.Text;
using Cyrifen.DataLayer;
using System.Data.SqlClient;
namespace Cyrifen.BusinessLogicLayer
{
    public static class country
    {
        private static SqlHandler databasehandle = new SqlHandler();
        public static string countryid;
        public static string countryname;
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
            get
            {
                return countryname;
            }
            set
            {
                countryname = value;
            }
        }
       
        public static string getcountryid()
        {
            string id;
            SqlDataReader dr = databasehandle.ExecuteReader("select max(country_id) from country_master", "query");
            dr.Read();
            id = dr.GetString(0);
            databasehandle.CloseReader();
            databasehandle.CloseConnection();

            // The maximum is parsed as Int16 and raised by one, so "12" becomes "13".
            countryid = Convert.ToString(Convert.ToInt16(id) + 1);

            return countryid;
        }

        public static void savecountry()
        {
            string command;

            command = "insert into country_master values(";
            command = command + Convert.ToInt16(countryid) + ",'";
            // Quotes are doubled for the SQL literal, so Côte d'Ivoire is sent as Côte d''Ivoire.
            // A null name is stored as empty text.
            command = command + (countryname ?? "").Replace("'", "''") + "')";
            re = databasehandle.ExecuteNonQuery(command, "query");
        }

        public static void updatecountry()
        {
            string command;

            command = "update country_master set country_name='" + (countryname ?? "").Replace("'", "''") + "' ";
            // A null countryid converts to 0, so the update would target id 0.
            command = command + "where country_id=" + Convert.ToInt16(countryid);
            re = databasehandle.ExecuteNonQuery(command, "query");

        }

    }
}
