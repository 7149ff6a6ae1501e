/*
 * Loads seeded users through the static Users handler and checks profile fields and group rights;
 * each MakeUserSettings call replaces the values the last one set.
 */
using System;
using BrivaLin.BusinessLogicLayer;
using Xunit;

/// <summary>
/// Tests in one xUnit collection run one after another, so their table reseeding cannot overlap.
/// </summary>
[Collection("Database")]
public class UsersTests
{
    [Fact]
    public void MakeUserSettingsLoadsTheUserAndGrantsWhatAnyOfItsGroupsGrants()
    {
        // Each group string has a single '1', at the first, second or last position; asha's list
        // '1,3' joins groups 1 and 3, and ravi's holds only group 2.
        StandIn.Run("delete from tbl_users; delete from tbl_groups;"
            + "insert into tbl_users values(1, 'asha', 'Asha Rao', 'Asha', 'Rao', '555', '556', 'asha@example.com', 1, '2026-03-04 00:00:00', null, '1,3');"
            + "insert into tbl_users values(2, 'ravi', 'Ravi Das', 'Ravi', 'Das', '', '', '', 0, null, null, '2');"
            + "insert into tbl_groups values(1, '1" + new string('0', 47) + "');"
            + "insert into tbl_groups values(2, '01" + new string('0', 46) + "');"
            + "insert into tbl_groups values(3, '" + new string('0', 47) + "1')");

        Users.MakeUserSettings(1);
        Assert.Equal("asha", Users.Username);
        Assert.Equal("Asha Rao", Users.Fullname);
        Assert.True(Users.AccountDisable);
        Assert.Equal(new DateTime(2026, 3, 4), Users.AccountDisableDate);
        Assert.True(Users.CanViewPOI);
        Assert.True(Users.CanMakeGlobalSettings);
        Assert.False(Users.CanAddPOI);

        // A second user on the same handler reads its own row and rights, not the first user's.
        Users.MakeUserSettings(2);
        Assert.Equal("ravi", Users.Username);
        Assert.False(Users.AccountDisable);
        // ravi's phone column is an empty string, yet null is expected.
        Assert.Null(Users.UserPhone);
        Assert.True(Users.CanAddPOI);
        Assert.False(Users.CanViewPOI);
        Assert.False(Users.CanMakeGlobalSettings);
    }
}
