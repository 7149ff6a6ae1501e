/*
 * Holds the fields of one category record in static state and writes them to category_master. A
 * typical add calls getcategoryid to put the next id into categoryid, sets the name and
 * commission, and then calls savecategory. An edit sets all three fields and calls updatecategory.
 * Because every field is static, all callers in the process share one current record, and each
 * write leaves its SqlHandler result in re.
 */
using System;
using System.Text;
using Cyrifen.DataLayer;
using System.Data.SqlClient;
namespace Cyrifen.BusinessLogicLayer
{
    public static class category
    {
        private static SqlHandler databasehandle = new SqlHandler();
        public static string categoryid;
        public static string categoryname;
        public static string categorycommission;
        public static int re;
        



        public static string CategoryId
        {
            get
            {
                return categoryid;
            }
            set
            {
                categoryid = value;
            }
        }
        public static string CategoryName
        {
            get
            {
                return categoryname;
            }
            set
            {
                categoryname = value;
            }
        }
        public static string CategoryCommission
        {
            get
            {
                return categorycommission;
            }
            set
            {
                categorycommission = value;
            }
        }
       
        public static string getcategoryid()
        {
            string id;
            SqlDataReader dr = databasehandle.ExecuteReader("select max(category_id) from category_master", "query");
            dr.Read();
            id = dr.GetString(0);
            databasehandle.CloseReader();
            databasehandle.CloseConnection();

            // The highest stored id is parsed as Int16 and raised by one, so "41" becomes "42".
            // Text above 32767 throws OverflowException, and an empty table gives a null maximum,
            // which GetString cannot read.
            categoryid = Convert.ToString(Convert.ToInt16(id) + 1);

            return categoryid;
        }

        public static void savecategory()
        {
            string command;

            command = "insert into category_master values(";
            // The id is written unquoted as a number. With no column list, the order of the values
            // must match the column order of category_master.
            command = command + Convert.ToInt16(categoryid) + ",'";
            command = command + (categoryname ?? "").Replace("'", "''") + "','";
            command = command + (categorycommission ?? "").Replace("'", "''") + "')";
            re = databasehandle.ExecuteNonQuery(command, "query");
        }


        public static void updatecategory()
        {
            string command;

            // Name and commission are both rewritten for the row whose id is categoryid. A null
            // categoryid converts to 0.
            command = "update category_master set category_name='" + (categoryname ?? "").Replace("'", "''") + "',category_comm='" + (categorycommission ?? "").Replace("'", "''") + "' ";
            command = command + "where category_id=" + Convert.ToInt16(categoryid);
            re = databasehandle.ExecuteNonQuery(command, "query");

        }



    }
}
