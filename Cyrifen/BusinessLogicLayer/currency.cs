/*
 * Holds one currency record, made of id, name and symbol, in static fields and writes it to
 * currency_master. getcurrencyid derives the next id from the current maximum and stores it in
 * currencyid, which savecurrency then inserts along with the name and symbol. updatecurrency
 * rewrites the name and symbol for the row matching currencyid. The state is shared across the
 * process, and re keeps the result of the last write.
 */
using System;
using System.Text;
using Cyrifen.DataLayer;
using System.Data.SqlClient;
namespace Cyrifen.BusinessLogicLayer
{
    public static class currency
    {
        private static SqlHandler databasehandle = new SqlHandler();
        public static string currencyid;
        public static string currencyname;
        public static string currencysymbol;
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
            get
            {
                return currencyname;
            }
            set
            {
                currencyname = value;
            }
        }
        public static string CurrencySymbol
        {
            get
            {
                return currencysymbol;
            }
            set
            {
                currencysymbol = value;
            }
        }
       
        public static string getcurrencyid()
        {
            string id;
            SqlDataReader dr = databasehandle.ExecuteReader("select max(currency_id) from currency_master", "query");
            dr.Read();
            id = dr.GetString(0);
            databasehandle.CloseReader();
            databasehandle.CloseConnection();

            // For example, a maximum of "3" yields "4". Non-numeric text, or text beyond 32767,
            // throws before any id is stored.
            currencyid = Convert.ToString(Convert.ToInt16(id) + 1);

            return currencyid;
        }

        public static void savecurrency()
        {
            string command;

            command = "insert into currency_master values(";
            command = command + Convert.ToInt16(currencyid) + ",'";
            // Name and symbol follow the numeric id as quoted text, in that order; a null becomes
            // an empty string.
            command = command + (currencyname ?? "").Replace("'", "''") + "','";
            command = command + (currencysymbol ?? "").Replace("'", "''") + "')";
            re = databasehandle.ExecuteNonQuery(command, "query");
        }

        public static void updatecurrency()
        {
            string command;

            command = "update currency_master set currency_name='" + (currencyname ?? "").Replace("'", "''") + "',currency_symbol='" + (currencysymbol ?? "").Replace("'", "''") + "' ";
            // A null currencyid converts to 0, so the update then targets id 0.
            command = command + "where currency_id=" + Convert.ToInt16(currencyid);
            re = databasehandle.ExecuteNonQuery(command, "query");

        }

    }
}
