/*
 * Checks a user name and password against login_master and reports either the user's category or a
 * message. Callers set UserId and Passwd, then call checkuser, which builds the query from those
 * fields and also keeps the found category in user_cat.
 */
using System.Linq;
using Cyrifen.DataLayer;
using System.Data.SqlClient;

namespace BrivaLin.BusinessLogicLayer
{
   public class LoginMe
    {
        private static SqlHandler databasehandle = new SqlHandler();
        public string userid, passwd,user_cat;
        public string UserId
        {
            get { return userid; }
            set { userid = value; }

        }
        public string Passwd
        {
            get { return passwd; }
            set { passwd = value; }

        }
        public string checkuser() {
            SqlDataReader reader;
            string str;
            // Escape doubles each single quote, so a value a'b is sent as 'a''b' and stays one
            // string literal.
            str = "select category,block from login_master where user_name='" + SqlText.Escape(userid);
            str=str+"' and password='" + SqlText.Escape(passwd)+"'";
            string returnvalue;
            string blocked;
            reader = databasehandle.ExecuteReader(str, "query");
            if (reader.Read())
            {
                user_cat = reader[0].ToString();
                blocked = reader[1].ToString();
                databasehandle.CloseReader();
                // One string carries every outcome: an unblocked match returns the category text,
                // so callers must tell it apart from the two messages.
                if (blocked == "True")
                {
                    returnvalue = "Access permission is Denied ! Please Contact !!";
                }

                else
                {
                    returnvalue = user_cat;
                }
                return returnvalue;

            }
            else
            {
                returnvalue = "User Id and Password doed not match!";
                return returnvalue;
            }
            

        }
    }
}
