namespace RalteBex.Tests;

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
    public void EmptyLoginWithNoServerIsRefused()
    {
        using var phone = new Phone();
        var screen = Phone.Last(phone.Run("tap دخول"));
        Assert.Contains("** dialog: ELVINIA POS | invalid login or user has no branch | buttons: OK", screen);
    }
}
