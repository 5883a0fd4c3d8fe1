/*
 * Drives a phone session through scripts of text commands, saves an invoice carrying a unique
 * note, then looks for that note in the file named by the UPLOADS_FILE environment variable. Each
 * test reaches the upload differently: by the upload button, with the network off, or by waiting.
 */
namespace RalteBex.Tests;

/// <summary>Uploading invoices to the back office.</summary>
public class UploadTests
{
    /// <summary>
    /// The note typed into the notes field is the only thing that later links a saved invoice to
    /// its line in the uploads file.
    /// </summary>
    static string[] SaveInvoice(string note) => new[]
    {
        "tap جديد", "tap مياه - 1", "tap btnNotes", "type notes " + note, "tap btnSave", "tap btnSave", "answer OK",
    };

    /// <summary>
    /// SingleOrDefault gives null when no line holds the note and throws when several do, so each
    /// note gets a fresh GUID.
    /// </summary>
    internal static string Uploaded(string note) =>
        File.ReadAllLines(Environment.GetEnvironmentVariable("UPLOADS_FILE")).SingleOrDefault(l => l.Contains(note));

    [Fact]
    public void SavedInvoiceIsUploadedByTheButton()
    {
        using var phone = new Phone();
        var note = "button-" + Guid.NewGuid();
        var screen = Phone.Last(phone.Run(Phone.AfterCashVan(new[] { "tap اعدادات", "toggle ShowTitle", "back" }.Concat(SaveInvoice(note)).Append("tap ترحيل").ToArray())));
        Assert.Contains("label label: Uploaded : 1", screen);
        var line = Uploaded(note);
        Assert.Contains("\"account\":\"cashvan\"", line);
        Assert.Contains("\"ItemID\":101", line);
        Assert.Contains("\"userid\":1", line);
    }

    [Fact]
    public void WithoutNetworkNothingIsSent()
    {
        using var phone = new Phone();
        var note = "offline-" + Guid.NewGuid();
        var screen = Phone.Last(phone.Run(Phone.AfterCashVan(new[] { "tap اعدادات", "toggle ShowTitle", "back", "network off" }.Concat(SaveInvoice(note)).Append("tap ترحيل").ToArray())));
        Assert.Contains("label label: No Internet", screen);
        // Null here means no uploaded line contains this note at all.
        Assert.Null(Uploaded(note));
    }

    [Fact]
    public void TheMinuteTimerUploads()
    {
        using var phone = new Phone();
        var note = "timer-" + Guid.NewGuid();
        // Waiting 62 seconds lets at least one minute tick pass without pressing the upload
        // button.
        phone.Run(Phone.AfterCashVan(SaveInvoice(note).Append("wait 62").ToArray()));
        Assert.NotNull(Uploaded(note));
    }
}
