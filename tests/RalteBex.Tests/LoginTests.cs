/*
 * Each test runs the phone app on a fresh data folder with typed touches and checks the screen
 * printed after the last command.
 */
namespace RalteBex.Tests;

/// <summary>Starting and logging in.</summary>
public class LoginTests
{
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
        // The trial login succeeded, yet its password must not appear anywhere in the stored
        // preferences.
        Assert.DoesNotContain("123456", File.ReadAllText(Path.Combine(phone.Data, "shared_prefs.json")));
        // The second Run restarts the app on the same folder, so a first screen that is already
        // the main page shows the login was restored.
        var restart = phone.Run("answer No");
        Assert.StartsWith("==  [MainPage]", restart);
    }

    [Fact]
    public void AUserWithoutABranchIsRefused()
    {
        using var phone = new Phone();
        var screen = Phone.Last(phone.Run("type Account cashvan", "type UserName helper", "type Password 2222", "tap دخول"));
        Assert.DoesNotContain("[MainPage]", screen);
        Assert.Contains("invalid login or user has no branch", screen);
    }
}
