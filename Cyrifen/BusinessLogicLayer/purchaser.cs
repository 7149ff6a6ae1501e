/*
 * Holds one purchaser record, made of id, name and code, in static fields and writes it to
 * purchaser_master. getpurchaserid computes the next id from the table maximum and stores it in
 * purchaserid for savepurchaser to insert. updatepurchaser rewrites the name and code where the id
 * matches purchaserid. Because the fields are static, concurrent callers overwrite each other's
 * current record, and re holds the last write result.
 */
using System;
using System.Text;
using Cyrifen.DataLayer;
using System.Data.SqlClient;
namespace Cyrifen.BusinessLogicLayer
{
    public static class purchaser
    {
        private static SqlHandler databasehandle = new SqlHandler();
        public static string purchaserid;
        public static string purchasername;
        public static string purchasercode;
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
            SqlDataReader dr = databasehandle.ExecuteReader("select max(purchaser_id) from purchaser_master", "query");
            dr.Read();
            id = dr.GetString(0);
            databasehandle.CloseReader();
            databasehandle.CloseConnection();

            // For example, a maximum of "99" becomes "100". An empty table yields a null maximum,
            // which GetString cannot read.
            purchaserid = Convert.ToString(Convert.ToInt16(id) + 1);

            return purchaserid;
        }

        public static void savepurchaser()
        {
            string command;

            command = "insert into purchaser_master values(";
            command = command + Convert.ToInt16(purchaserid) + ",'";
            // Values follow the table's column order: the numeric id, then the quoted name, then
            // the quoted code.
            command = command + (purchasername ?? "").Replace("'", "''") + "','";
            command = command + (purchasercode ?? "").Replace("'", "''") + "')";
            re = databasehandle.ExecuteNonQuery(command, "query");
        }

        public static void updatepurchaser()
        {
            string command;

            command = "update purchaser_master set purchaser_name='" + (purchasername ?? "").Replace("'", "''") + "',purchaser_code='" + (purchasercode ?? "").Replace("'", "''") + "' ";
            // purchaserid must already hold the record's id; a null converts to 0.
            command = command + "where purchaser_id=" + Convert.ToInt16(purchaserid);
            re = databasehandle.ExecuteNonQuery(command, "query");

        }


    }
}
