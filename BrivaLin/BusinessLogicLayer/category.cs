/*
 * Holds one category record (id, name and commission) in static fields and writes it to
 * category_master. getcategoryid loads the next id into categoryid. savecategory inserts the
 * current fields as a new row, and updatecategory rewrites the name and commission of the row
 * whose id is categoryid. Callers set the properties before saving, and all callers share the same
 * values.
 */
using System;
using System.Linq;
using System.Text;
using Cyrifen.DataLayer;
using System.Data.SqlClient;

namespace BrivaLin.BusinessLogicLayer
{
    public static class category
    {
        private static SqlHandler databasehandle = new SqlHandler();
        /// <summary>
        /// The commission is kept as text and written quoted, so no numeric check is done here.
        /// </summary>
        public static string categoryid, categoryname,categorycommission;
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
            get { return categoryname; }
            set { categoryname = value; }
        }
        public static string CategoryCommission
        {
            get { return categorycommission; }
            set { categorycommission = value; }
        }
        
        public static string getcategoryid()
        {
            string id;
            SqlDataReader reader = databasehandle.ExecuteReader("select max(category_id) from category_master", "query");
            reader.Read();
            id = reader.GetString(0);
            databasehandle.CloseReader();
            databasehandle.CloseConnection();
            // The next id is the max plus one: a max of "7" gives "8". It stays in categoryid for
            // savecategory.
            categoryid = Convert.ToString((Convert.ToInt16(id)) + 1);
            return categoryid;
            
        }
        public static void savecategory()
        {
            string query;
            query = "insert into category_master values(" + Convert.ToInt16(categoryid)
                + ",'" + SqlText.Escape(categoryname) + "','" + SqlText.Escape(categorycommission) + "')";
            re = databasehandle.ExecuteNonQuery(query, "query");


        }
        public static void updatecategory() 
        {
            
            string query;
            query ="update category_master set category_name='" + SqlText.Escape(categoryname) +
              "',category_comm='" + SqlText.Escape(categorycommission) + "' ";
            // categoryid is parsed as Int16 first, so non-numeric text throws FormatException
            // before any query runs.
            query = query + "where category_id=" + Convert.ToInt16(categoryid);
           re = databasehandle.ExecuteNonQuery(query, "query");

        }
    }

    
}
