/*
 * Holds one purchaser record (id, name and code) in static fields and writes it to
 * purchaser_master. getpurchaserid reads the largest purchaser_id and stores the next id in
 * purchaserid. savepurchaser inserts the fields as a new row. updatepurchaser changes the name and
 * code of the row whose id matches. All callers share these values, so each call uses whatever was
 * set last.
 */
using System;
using System.Linq;
using System.Text;
using Cyrifen.DataLayer;
using System.Data.SqlClient;

namespace BrivaLin.BusinessLogicLayer
{
    public static class purchaser
    {
        private static SqlHandler databasehandle = new SqlHandler();
        public static string purchaserid, purchasername,purchasercode;

        public static int re;
        public static string PurchaserId
        {
            get
            {
                return purchaserid;
            }
            set
            {
                purchaserid = value;
            }
        }
        public static string PurchaserName
        {
            get
            {
                return purchasername;
            }
            set
            {

                purchasername = value;
            }
        }
        public static string PurchaserCode
        {
            get
            {
                return purchasercode;
            }
            set
            {
                purchasercode = value;
            }
        }
        public static string getpurchaserid()
        {
            string id;
            SqlDataReader reader = databasehandle.ExecuteReader("select max(purchaser_id) from purchaser_master", "query");
            reader.Read();
            id = reader.GetString(0);
            databasehandle.CloseReader();
            databasehandle.CloseConnection();
            // The max text is parsed as Int16 and one is added: "99" gives "100". Text outside the
            // Int16 range throws OverflowException.
            purchaserid = Convert.ToString((Convert.ToInt16(id)) + 1);
            return purchaserid;

        }
        public static void savepurchaser()
        {
            string query;
            // The columns are filled by position in the order id, name, code, so the table must
            // keep that order.
            query = "insert into purchaser_master values(" + Convert.ToInt16(purchaserid) + ",'"  + SqlText.Escape(purchasername) + "','" + 
                SqlText.Escape(purchasercode) + "')";
            re = databasehandle.ExecuteNonQuery(query, "query");

        }
        public static void updatepurchaser()
        {
            string query;
            query = "update purchaser_master set purchaser_name='" + SqlText.Escape(purchasername) + "',purchaser_code='" + SqlText.Escape(purchasercode) + "' ";
            // The id is parsed before the query runs, so an unset or non-numeric purchaserid
            // throws before the database is reached.
            query = query + "where purchaser_id=" + Convert.ToInt16(purchaserid);
            re = databasehandle.ExecuteNonQuery(query, "query");

        }
        

    }
}
