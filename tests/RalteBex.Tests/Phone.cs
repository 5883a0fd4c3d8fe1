using System.Diagnostics;
using System.Text;

namespace RalteBex.Tests;

/// <summary>Runs the phone with a fresh data folder (a fresh install) and feeds it typed touches.</summary>
public sealed class Phone : IDisposable
{
    static readonly string Root = FindRoot();
    public readonly string Data = Directory.CreateTempSubdirectory("phone-").FullName;

    static string FindRoot()
    {
        var dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "RalteBex.sln"))) dir = Path.GetDirectoryName(dir);
        return dir;
    }

    /// <summary>Starts the phone on this data folder, types the commands and returns all it printed.</summary>
    public string Run(params string[] commands)
    {
        var config = Path.GetFileName(Path.GetDirectoryName(AppContext.BaseDirectory.TrimEnd('/')));
        var start = new ProcessStartInfo("dotnet", $"\"{Path.Combine(Root, "stubs/Phone/bin", config, "net10.0/Phone.dll")}\" \"{Data}\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            StandardOutputEncoding = Encoding.UTF8,
        };
        using var process = Process.Start(start);
        var output = process.StandardOutput.ReadToEndAsync();
        process.StandardInput.Write(string.Join("\n", commands.Append("quit")) + "\n");
        process.StandardInput.Close();
        Assert.True(process.WaitForExit(300_000), "the phone did not quit");
        return output.Result;
    }

    /// <summary>Logs in with the cash-van trial button and downloads the account's data.</summary>
    public static readonly string[] CashVan = { "tap تجريب كاش فان", "answer Yes", "answer موافق", "tap خروج" };

    /// <summary>Commands after the cash-van start.</summary>
    public static string[] AfterCashVan(params string[] commands) => CashVan.Concat(commands).ToArray();

    /// <summary>The screen printed after the last command.</summary>
    public static string Last(string output) => output[(output.LastIndexOf("\n$ ") + 1)..];

    /// <summary>The app's SQLite database in this data folder.</summary>
    public SQLite.SQLiteConnection Database() => new(Path.Combine(Data, "elvinia.db3"));

    public void Dispose() => Directory.Delete(Data, true);
}
