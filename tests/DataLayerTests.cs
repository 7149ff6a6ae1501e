/*
 * Runs both data-layer handlers against the database that StandIn serves. Rows inserted with named
 * parameters through one handler are read back through the other. Each handler then makes, on one
 * instance, a stored procedure call with parameters, one without, a scalar query, a text query and
 * two fills. The asserts check that no call keeps the parameters, command type or rows of the call
 * before it.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using Xunit;

[Collection("Database")]
public class DataLayerTests
{
    [Fact]
    public void InsertWithParametersThenReadBackWithParameters()
    {
        // The table is cleared first, since the database lives for the whole run and the other
        // test classes write to it too.
        StandIn.Run("delete from country_master");
        var brivaLin = new BrivaLin.DataLayer.SqlHandler();
        Assert.Equal(1, brivaLin.ExecuteNonQuery("insert into country_master values(@id, @name)", "query", new Hashtable { { "id", "7" }, { "name", "Ruritania" } }));
        // A second call with parameters on the same handler sends only its own.
        Assert.Equal(1, brivaLin.ExecuteNonQuery("insert into country_master values(@id, @name)", "query", new Hashtable { { "id", "8" }, { "name", "Latveria" } }));

        var handler = new Cyrifen.DataLayer.SqlHandler();
        // Only id 8 is asked for, so reading Latveria shows the second insert stored its own
        // values and not those of the first.
        SqlDataReader reader = handler.ExecuteReaderWithParameters("select country_name from country_master where country_id=@id", "query", new Hashtable { { "id", "8" } });
        Assert.True(reader.Read());
        Assert.Equal("Latveria", reader.GetString(0));
        handler.CloseReader();
        handler.CloseConnection();
    }

    [Theory]
    [InlineData(typeof(Cyrifen.DataLayer.SqlHandler))]
    [InlineData(typeof(BrivaLin.DataLayer.SqlHandler))]
    public void StoredProcedureThenSqlTextThenEachFillItsOwnRows(Type type)
    {
        // With exactly two known rows, CountryCount must give 2, id 1 must give Aland and id 2
        // must give Bhutan.
        StandIn.Run("delete from country_master; insert into country_master values('1', 'Aland'); insert into country_master values('2', 'Bhutan')");
        StandIn.Run("create procedure CountryName @id varchar(10) as select country_name from country_master where country_id=@id");
        StandIn.Run("create procedure CountryCount as select count(*) from country_master");
        dynamic handler = Activator.CreateInstance(type);

        SqlDataReader reader = handler.ExecuteReaderWithParameters("CountryName", "procedure", new Hashtable { { "id", "2" } });
        Assert.True(reader.Read());
        Assert.Equal("Bhutan", reader.GetString(0));
        handler.CloseReader();
        // A procedure without parameters gets none of the call before it.
        reader = handler.ExecuteReader("CountryCount", "procedure");
        Assert.True(reader.Read());
        Assert.Equal(2, Convert.ToInt32(reader[0]));
        handler.CloseReader();
        // ExecuteScalar runs SQL text, whatever the call before it ran.
        Assert.Equal(2, Convert.ToInt32(handler.ExecuteScalar("select count(*) from country_master")));

        reader = handler.ExecuteReader("select country_name from country_master where country_id='1'", "query");
        Assert.True(reader.Read());
        Assert.Equal("Aland", reader.GetString(0));
        handler.CloseReader();

        // The first Fill's result is dropped; Assert.Single on the second shows that its table
        // holds only the row for id 2, not the one filled before.
        handler.Fill("select country_name from country_master where country_id='1'");
        DataSet second = handler.Fill("select country_name from country_master where country_id='2'");
        Assert.Equal("Bhutan", Assert.Single(second.Tables[0].Select())["country_name"]);
        handler.CloseConnection();
    }
}
