/*
 * Page base class that exposes the configured connection string and two application settings, the
 * date format and the page size, loaded from the settings table. GlobalSettings must be called on
 * an instance before the date converters are used. Until then GlobalDateFormat stays 0, and both
 * converters fall back to day-first order. The converters reformat compact digit strings for
 * display, and AutoIncrementID runs a scalar query supplied by the caller.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Cyrifen.DataLayer;
using System.Data.SqlClient;

namespace Cyrifen.BusinessLogicLayer
{
    public class utilities:System.Web.UI.Page
    {
        /// <summary>
        /// Read when the instance is constructed. If there is no "cn" entry, the lookup yields null
        /// and construction throws.
        /// </summary>
        public string conString = ConfigurationManager.ConnectionStrings["cn"].ConnectionString; 
       




        public string ConnectionString
        {
            get {

                try
                {
                    return conString;
                }
                catch
                {
                    return "";
                }
            }
            set { conString = value; }
        }

        /// <summary>
        /// Stays 0 until GlobalSettings loads it. A value of 1 selects month-first display, and any
        /// other value selects day-first.
        /// </summary>
        public int GlobalDateFormat = 0;

        /// <summary>
        /// Set from setting_page_limit by GlobalSettings; it stays 0 until then.
        /// </summary>
        public int RecordsPerPage = 0;

        public int Global_Date_Format
        {
            get
            {
                try
                {
                    return GlobalDateFormat;
                }
                catch
                {
                    return 0;
                }
            }
            set { GlobalDateFormat = value; }
        }

        public int Records_per_Page
        {
            get
            {
                try
                {
                    return RecordsPerPage;
                }
                catch
                {
                    return 0;
                }
            }
            set { RecordsPerPage = value; }
        }



        //Global Settings Information 
        public void GlobalSettings()
        {
            SqlHandler datahandle1=new SqlHandler();
            SqlDataReader dr;
            string command;
             // Only the row with setting_id 1 is read. If it is absent, both settings keep their
             // current values.
             command="select * from tbl_settings where setting_id=1";
             dr=datahandle1.ExecuteReader(command, "query");
             if (dr.HasRows)
             {
                 dr.Read();
                 // Both columns are narrowed through Int16, so stored values above 32767 throw.
                 GlobalDateFormat = Convert.ToInt16(dr["setting_date_format"]);
                 RecordsPerPage = Convert.ToInt16(dr["setting_page_limit"]);


             }
             // The reader and connection are closed on both paths, because each call opens its own
             // SqlHandler.
             datahandle1.CloseReader();
             datahandle1.CloseConnection();


        }
        //This function converts a yyyymmddhhmm string to the user defined format
        //Date Format 1 - MM/DD/YYYY (US Type)
        //Date Format 2 - DD/MM/YYYY (British Type)
        public string ConvertDateToDisplayFormat(string date1)
        {
            // Positions are fixed: characters 0–3 are the year, 4–5 the month, 6–7 the day, 8–9
            // the hour and 10–11 the minutes. Input shorter than 12 characters throws
            // ArgumentOutOfRangeException.
            string yy = date1.Substring(0, 4);
            string mm = date1.Substring(4, 2);
            string dd = date1.Substring(6, 2);
            string hh = date1.Substring(8, 2);
            string MM = date1.Substring(10, 2);
            // The pieces print as mm/dd/yyyy hh:MM when the format is 1, and as dd/mm/yyyy hh:MM
            // for 0, 2 or any other value.
            if (Global_Date_Format == 1)
                return mm + "/" + dd + "/" + yy + " " + hh + ":" + MM;
            else 
                return dd + "/" + mm + "/" + yy + " " + hh + ":" + MM;
        }

        //This function converts a yyyymmdd string to the user defined format
        //Date Format 1 - MM/DD/YYYY (US Type)
        //Date Format 2 - DD/MM/YYYY (British Type)
        public string ConvertOnlyDateToDisplayFormat(string date1)
        {
            // Reads only the first eight characters, so a longer yyyymmddhhmm string also works
            // and its time is dropped.
            string yy = date1.Substring(0, 4);
            string mm = date1.Substring(4, 2);
            string dd = date1.Substring(6, 2);
            if (Global_Date_Format == 1)
                return mm + "/" + dd + "/" + yy;
            else
                return dd + "/" + mm + "/" + yy;
        }

        public int AutoIncrementID(string query)
        {
            SqlHandler datahandle1 = new SqlHandler();
            int count;
            // The scalar is returned as it comes, narrowed through Int16; no one is added, so a
            // max query returns the current maximum rather than the next id.
            count = Convert.ToInt16(datahandle1.ExecuteScalar(query));
            
            return count;
        }
    }
}
