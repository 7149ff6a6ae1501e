/*
 * Holds one currency record (id, name and symbol) in static fields and writes it to
 * currency_master. getcurrencyid puts the next free id into currencyid. savecurrency inserts the
 * three fields as a new row. updatecurrency rewrites the name and symbol of the row with
 * currencyid. Callers fill the properties before each call, and all callers share the values.
 */
using System;
using System.Linq;
using System.Text;
using Cyrifen.DataLayer;
using System.Data.SqlClient;

namespace BrivaLin.BusinessLogicLayer
{
    public static class currency
    {
        private static SqlHandler databasehandle = new SqlHandler();
        public static string currencyid, currencyname,currencysymbol;
        public static int re;
        public static string CurrencyID
        {
            get
            {
                return currencyid;
            }
            set
            {
                currencyid = value;
            }
        }


        public static string CurrencyName
        {
            get { return currencyname; }
            set { currencyname = value; }
        }
        public static string CurrencySymbol
        {
            get { return currencysymbol; }
            set { currencysymbol = value; }
        }
        public static string getcurrencyid()
        {
            string id;
            SqlDataReader reader = databasehandle.ExecuteReader("select max(currency_id) from currency_master", "query");
            reader.Read();
            id = reader.GetString(0);
            databasehandle.CloseReader();
            databasehandle.CloseConnection();
            // Convert.ToInt16 takes the max text, and one is added as an int: a max of "32767"
            // gives "32768", which savecurrency then cannot convert and throws OverflowException.
            currencyid = Convert.ToString((Convert.ToInt16(id)) + 1);
            return currencyid;
            
        }
        public static void savecurrency()
        {
            string query;
            // Positional values must match the table's column order: id, name, then symbol.
            query = "insert into currency_master values(" + Convert.ToInt16(currencyid) + ",'" + SqlText.Escape(currencyname) + "','" +
                SqlText.Escape(currencysymbol) + "')";
            re = databasehandle.ExecuteNonQuery(query, "query");

        }
        public static void updatecurrency() 
        {
            
            string query;
            query = "update currency_master set currency_name='" + SqlText.Escape(currencyname) + "',currency_symbol='" + SqlText.Escape(currencysymbol) + "' ";
            // The id is parsed as Int16, so the text must be a whole number within that range.
            query = query + "where currency_id=" + Convert.ToInt16(currencyid);
            re = databasehandle.ExecuteNonQuery(query, "query");
        }


    }
}
