/*
 * Checks a user name and password against login_master and reports the outcome as a single string.
 * Callers set UserId and Passwd, or the public fields, on an instance and then call checkuser. The
 * result is the user's category, a blocked-account message or a mismatch message, so callers can
 * only tell these apart by comparing against those texts.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Cyrifen.DataLayer;


namespace Cyrifen.BusinessLogicLayer
{
    public class LoginMe
    {
        
        public string userid;
        public string passwd;
        /// <summary>
        /// Set only by checkuser when a matching row is found; otherwise it keeps its previous
        /// value.
        /// </summary>
        public string user_cat;

        private static SqlHandler databasehandle = new SqlHandler();

        

        public string UserId
        {
            get { return userid; }
            set { userid = value; }

        }

        public string Passwd
        {
            get { return passwd;}
            set { passwd = value;}
        }

        public string checkuser()
        {

            string command;
            string blk;
            string s;

            // Single quotes are doubled so that a quote typed by the user stays inside the SQL
            // string literal; a null value is sent as an empty string.
            command = "select category,block from login_master where user_name='" + (userid ?? "").Replace("'", "''");
            command = command + "' and password='" + (passwd ?? "").Replace("'", "''") + "'";
            SqlDataReader dr = databasehandle.ExecuteReader(command, "query");
            if (dr.Read())
            {
                user_cat = dr[0].ToString();
                blk = dr[1].ToString();

                databasehandle.CloseReader();
                // Only the exact text "True" in the block column denies access; any other value
                // returns the category.
                if (blk == "True")
                {
                    
                    s = "Access permission is Denied ! Please Contact !!";
                }
                else
                {
                    s = user_cat; 
                }
                
            }
            else
            {
                s = "User Id and Password doed not match!" ;
            }
            

            return s;
        }

       

    }
}
