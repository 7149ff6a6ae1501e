using Xunit;

[Collection("Database")]
public class LoginTests
{
    [Theory]
    [InlineData(typeof(Cyrifen.BusinessLogicLayer.LoginMe))]
    [InlineData(typeof(BrivaLin.BusinessLogicLayer.LoginMe))]
    public void CheckUserGivesTheCategoryTheBlockOrTheMismatch(System.Type type)
    {
        StandIn.Run("delete from login_master; insert into login_master values('asha', 'secret', 'admin', 0); insert into login_master values('omar', 'pw', 'staff', 1)");
        dynamic login = System.Activator.CreateInstance(type);
        login.UserId = "asha";
        login.Passwd = "secret";
        // A second login, as another request would make, keeps its own user id and password.
        dynamic other = System.Activator.CreateInstance(type);
        other.UserId = "omar";
        other.Passwd = "pw";
        Assert.Equal("admin", login.checkuser());
        login.Passwd = "wrong";
        Assert.Equal("User Id and Password doed not match!", login.checkuser());
        // The mismatch leaves its reader; the next call on the same class still runs.
        Assert.Equal("Access permission is Denied ! Please Contact !!", other.checkuser());
    }
}
