using System.Collections;
using System.Data.SqlClient;
using Xunit;

[Collection("Database")]
public class DataLayerTests
{
    [Fact]
    public void InsertWithParametersThenReadBackWithParameters()
    {
        StandIn.Run("delete from country_master");
        var parameters = new Hashtable { { "id", "7" }, { "name", "Ruritania" } };
        int inserted = new BrivaLin.DataLayer.SqlHandler().ExecuteNonQuery("insert into country_master values(@id, @name)", "query", parameters);
        Assert.Equal(1, inserted);

        var handler = new Cyrifen.DataLayer.SqlHandler();
        SqlDataReader reader = handler.ExecuteReaderWithParameters("select country_name from country_master where country_id=@id", "query", new Hashtable { { "id", "7" } });
        Assert.True(reader.Read());
        Assert.Equal("Ruritania", reader.GetString(0));
        handler.CloseReader();
        handler.CloseConnection();
    }
}
