/*
 * For each master-record class of both business layers, drives its static members by reflection
 * against one seed row under id 1. The next id must be 2, saving a name must store it under id 2,
 * and updating must rename that row while the seed keeps its name. City also needs a country name,
 * which it must store as the matching country id from country_master.
 */
using System;
using Xunit;

[Collection("Database")]
public class MasterRecordTests
{
    // The class and the prefix of its table (PREFIX_master) and columns (PREFIX_id, PREFIX_name).
    [Theory]
    [InlineData(typeof(Cyrifen.BusinessLogicLayer.category), "category")]
    [InlineData(typeof(Cyrifen.BusinessLogicLayer.city), "city")]
    [InlineData(typeof(Cyrifen.BusinessLogicLayer.country), "country")]
    [InlineData(typeof(Cyrifen.BusinessLogicLayer.currency), "currency")]
    [InlineData(typeof(Cyrifen.BusinessLogicLayer.origin), "origin")]
    [InlineData(typeof(Cyrifen.BusinessLogicLayer.purchaser), "purchaser")]
    [InlineData(typeof(Cyrifen.BusinessLogicLayer.seive), "seive")]
    [InlineData(typeof(Cyrifen.BusinessLogicLayer.stone), "stonetype")]
    [InlineData(typeof(BrivaLin.BusinessLogicLayer.category), "category")]
    [InlineData(typeof(BrivaLin.BusinessLogicLayer.country), "country")]
    [InlineData(typeof(BrivaLin.BusinessLogicLayer.currency), "currency")]
    [InlineData(typeof(BrivaLin.BusinessLogicLayer.origin), "origin")]
    [InlineData(typeof(BrivaLin.BusinessLogicLayer.purchaser), "purchaser")]
    [InlineData(typeof(BrivaLin.BusinessLogicLayer.seive), "seive")]
    [InlineData(typeof(BrivaLin.BusinessLogicLayer.stone), "stonetype")]
    public void NextIdThenAddThenRename(Type type, string prefix)
    {
        // For prefix "stonetype" the class is stone, so member names come from the type name x and
        // the SQL from the prefix, as in getstoneid against stonetype_master.
        string x = type.Name, table = prefix + "_master", select = "select " + prefix + "_name from " + table + " where " + prefix + "_id=";
        StandIn.Run("delete from " + table + "; insert into " + table + " (" + prefix + "_id, " + prefix + "_name) values('1', 'Seed')");
        if (x == "city")
        {
            StandIn.Run("delete from country_master; insert into country_master values('5', 'Freedonia'); insert into country_master values('6', 'Ruritania')");
            // countryname is a static field of city; Freedonia is country 5, which the assert
            // after saving expects in city_master.
            type.GetField("countryname").SetValue(null, "Freedonia");
        }

        // The count taken before the call is the baseline, so only a connection that the get…id
        // method leaves open changes it.
        int open = StandIn.OpenConnections();
        Assert.Equal("2", type.GetMethod("get" + x + "id").Invoke(null, null));
        // Reading the next id gives its connection back.
        Assert.Equal(open, StandIn.OpenConnections());
        type.GetField(x + "name").SetValue(null, "First");
        type.GetMethod("save" + x).Invoke(null, null);
        Assert.Equal("First", StandIn.Scalar(select + "'2'"));
        if (x == "city")
        {
            Assert.Equal("5", StandIn.Scalar("select country_id from city_master where city_id='2'"));
            // A city edited with another country is moved to it.
            type.GetField("countryname").SetValue(null, "Ruritania");
        }

        type.GetField(x + "name").SetValue(null, "Renamed");
        type.GetMethod("update" + x).Invoke(null, null);
        Assert.Equal("Renamed", StandIn.Scalar(select + "'2'"));
        if (x == "city")
            Assert.Equal("6", StandIn.Scalar("select country_id from city_master where city_id='2'"));
        // The seed row still holding its name shows that the update touched only row 2.
        Assert.Equal("Seed", StandIn.Scalar(select + "'1'"));
    }
}
