using Xunit;

public class DateDisplayTests
{
    [Fact]
    public void BothNamespacesShowFormatOneAsMonthFirstAndOthersAsDayFirst()
    {
        var cyrifen = new Cyrifen.BusinessLogicLayer.utilities();
        var brivaLin = new BrivaLin.BusinessLogicLayer.utilities();
        cyrifen.Global_Date_Format = brivaLin.Global_Date_Format = 1;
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
}
