/*
 * Puts one login and one country into the database through the data layer's handler. It then
 * checks the login once with the stored password and once with another. Last, it adds a country
 * under the id that getcountryid gives.
 */
using System;
using System.Collections;
using BrivaLin.DataLayer;
using Cyrifen.BusinessLogicLayer;

// Uses the library as a page would, against the database that "cn" in App.config names.
class Program
{
    static void Main()
    {
        var handler = new SqlHandler();
        // The Hashtable keys carry no @ and name the placeholders of the SQL text; "query" marks
        // the text as SQL, not a procedure name.
        handler.ExecuteNonQuery("insert into login_master values(@user, @password, @category, @block)", "query",
            new Hashtable { { "user", "asha" }, { "password", "secret" }, { "category", "admin" }, { "block", false } });
        handler.ExecuteNonQuery("insert into country_master values(@id, @name)", "query",
            new Hashtable { { "id", "1" }, { "name", "Freedonia" } });

        var login = new LoginMe { UserId = "asha", Passwd = "secret" };
        Console.WriteLine("Login with the right password: " + login.checkuser());
        login.Passwd = "wrong";
        Console.WriteLine("Login with a wrong password: " + login.checkuser());

        Console.WriteLine("Next country id: " + country.getcountryid());
        country.countryname = "Ruritania";
        country.savecountry();
        Console.WriteLine("Saved " + country.countryname + " as country " + country.countryid);
    }
}
