namespace RalteBex.Tests;

/// <summary>Job 1: start and log in.</summary>
public class LoginTests
{
    [Fact]
    public void FreshStartShowsTheLoginPage()
    {
        using var phone = new Phone();
        var screen = phone.Run();
        Assert.StartsWith("== تسجيل الدخول [LoginPage]", screen);
        Assert.Contains("entry Account: []", screen);
    }

    [Fact]
    public void EmptyLoginIsRefused()
    {
        using var phone = new Phone();
        var screen = Phone.Last(phone.Run("tap دخول"));
        Assert.Contains("** dialog: ELVINIA POS | invalid login or user has no branch | buttons: OK", screen);
    }

    [Fact]
    public void TrialButtonLogsInAndARestartKeepsTheLogin()
    {
        using var phone = new Phone();
        var screen = Phone.Last(phone.Run("tap تجريب كاش فان"));
        Assert.Contains("[MainPage]", screen);
        Assert.Contains("button btnNew: جديد", screen);
        var restart = phone.Run("answer No");
        Assert.StartsWith("==  [MainPage]", restart);
    }

    [Theory]
    [InlineData("vanuser", "123456", true)]
    [InlineData("vanuser", "654321", false)]
    [InlineData("helper", "2222", false)]
    public void TypedCredentialsAreCheckedAgainstTheServiceAndTheBranch(string user, string password, bool opens)
    {
        using var phone = new Phone();
        var screen = Phone.Last(phone.Run("type Account cashvan", "type UserName " + user, "type Password " + password, "tap دخول"));
        Assert.Equal(opens, screen.Contains("[MainPage]"));
        Assert.Equal(!opens, screen.Contains("invalid login or user has no branch"));
    }
}
