/*
 * A Page subclass that keeps per-instance site settings: the configured connection string, and a
 * date format and page size that stay 0 until GlobalSettings loads them from the settings row with
 * id 1. The two date formatters slice a compact timestamp string and order its parts by that date
 * format, so GlobalSettings must run first on the same instance for format 1 to apply.
 * AutoIncrementID runs a scalar query and returns its value.
 */
using System;
using System.Linq;
using Cyrifen.DataLayer;
using System.Data.SqlClient;
using System.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
namespace BrivaLin.BusinessLogicLayer
{
    public class utilities : Page
    {
        // globals
        public String conString = ConfigurationManager.ConnectionStrings["cn"].ConnectionString;
        public int GlobalDateFormat = 0;
        public int RecordsPerPage = 0;

        // Access database
        public String ConnectionString
        {
            get
            {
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

        public void GlobalSettings()
        {
            SqlHandler db = new SqlHandler();
            SqlDataReader dr;
            // Only the first row is read; without a matching row both settings keep their current
            // values.
            dr = db.ExecuteReader("select * from tbl_settings where setting_id=1", "query");
            if (dr.HasRows)
            {
                dr.Read();
                // Both values pass through Convert.ToInt16, so NULL or values outside the Int16
                // range throw.
                GlobalDateFormat = Convert.ToInt16(dr["setting_date_format"]);
                RecordsPerPage = Convert.ToInt16(dr["setting_page_limit"]);
            }
            db.CloseReader();
            db.CloseConnection();
        }

        /// <summary>
        /// Expects at least 12 characters laid out as yyyyMMddHHmm, or Substring throws. Format 1
        /// gives month/day/year hour:minutes; any other value gives day/month/year hour:minutes.
        /// </summary>
        public String ConvertDateToDisplayFormat(String date1)
        {
            String year = date1.Substring(0, 4);
            String month = date1.Substring(4, 2);
            String day = date1.Substring(6, 2);
            String hour = date1.Substring(8, 2);
            String minutes = date1.Substring(10, 2);
            if (Global_Date_Format == 1)
            {
                return (month + "/" + day + "/" + year + " " + hour + ":" + minutes);
            }
            else
            {
                return (day + "/" + month + "/" + year + " " + hour + ":" + minutes);
            }
        }

        /// <summary>
        /// Reads only the first 8 characters, yyyyMMdd, with the same choice of order.
        /// </summary>
        public String ConvertOnlyDateToDisplayFormat(String date1)
        {
            String year = date1.Substring(0, 4);
            String month = date1.Substring(4, 2);
            String day = date1.Substring(6, 2);

            if (Global_Date_Format == 1)
            {
                return (month + "/" + day + "/" + year);
            }
            else
            {
                return (day + "/" + month + "/" + year);
            }
        }
        
        public int AutoIncrementID(string query)
        {
             SqlHandler db = new SqlHandler();
            // The scalar goes through Convert.ToInt16, so a value above 32767 throws
            // OverflowException even though the method returns int.
            return  Convert.ToInt16(db.ExecuteScalar(query));
        }
    }
}
