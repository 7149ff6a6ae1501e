/*
 * Checks that the utilities classes in both namespaces format compact date strings by
 * Global_Date_Format, read that setting and a page size from tbl_settings, and return a query's
 * number from AutoIncrementID. The theories build each class through Activator and dynamic, so one
 * body covers both types and members bind at run time.
 */
using Xunit;

[Collection("Database")]
public class UtilitiesTests
{
    [Fact]
    public void BothNamespacesShowFormatOneAsMonthFirstAndOthersAsDayFirst()
    {
        var cyrifen = new Cyrifen.BusinessLogicLayer.utilities();
        var brivaLin = new BrivaLin.BusinessLogicLayer.utilities();
        cyrifen.Global_Date_Format = brivaLin.Global_Date_Format = 1;
        // The 12-digit input splits as year, month, day, hour and minute, so 2026, 12, 31, 23 and
        // 05 become 12/31/2026 23:05.
        Assert.Equal("12/31/2026 23:05", cyrifen.ConvertDateToDisplayFormat("202612312305"));
        Assert.Equal("12/31/2026 23:05", brivaLin.ConvertDateToDisplayFormat("202612312305"));
        Assert.Equal("12/31/2026", cyrifen.ConvertOnlyDateToDisplayFormat("20261231"));
        Assert.Equal("12/31/2026", brivaLin.ConvertOnlyDateToDisplayFormat("20261231"));
        cyrifen.Global_Date_Format = brivaLin.Global_Date_Format = 2;
        Assert.Equal("31/12/2026 23:05", cyrifen.ConvertDateToDisplayFormat("202612312305"));
        Assert.Equal("31/12/2026 23:05", brivaLin.ConvertDateToDisplayFormat("202612312305"));
        Assert.Equal("31/12/2026", cyrifen.ConvertOnlyDateToDisplayFormat("20261231"));
        Assert.Equal("31/12/2026", brivaLin.ConvertOnlyDateToDisplayFormat("20261231"));
    }

    [Theory]
    [InlineData(typeof(Cyrifen.BusinessLogicLayer.utilities))]
    [InlineData(typeof(BrivaLin.BusinessLogicLayer.utilities))]
    public void GlobalSettingsReadsRowOneOfTheSettings(System.Type type)
    {
        // The id-2 row goes in first, so expecting 1 and 25 shows the id-1 row is read, not the
        // first one inserted.
        StandIn.Run("delete from tbl_settings; insert into tbl_settings values(2, 2, 10); insert into tbl_settings values(1, 1, 25)");
        dynamic utilities = System.Activator.CreateInstance(type);
        utilities.GlobalSettings();
        Assert.Equal(1, utilities.Global_Date_Format);
        Assert.Equal(25, utilities.Records_per_Page);
        // The format loaded from the table carries into formatting and gives month first.
        Assert.Equal("12/31/2026", utilities.ConvertOnlyDateToDisplayFormat("20261231"));
    }

    [Theory]
    [InlineData(typeof(Cyrifen.BusinessLogicLayer.utilities))]
    [InlineData(typeof(BrivaLin.BusinessLogicLayer.utilities))]
    public void AutoIncrementIdReturnsTheQuerysNumber(System.Type type)
    {
        StandIn.Run("delete from country_master; insert into country_master values('1', 'Aland'); insert into country_master values('2', 'Bhutan')");
        dynamic utilities = System.Activator.CreateInstance(type);
        // With two rows in the table, count(*)+1 yields 3.
        Assert.Equal(3, utilities.AutoIncrementID("select count(*)+1 from country_master"));
    }
}
