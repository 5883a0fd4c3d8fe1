/*
 * Each test triggers a data refresh from the trial login or the refresh button, then checks the
 * catalogue shown, the SQLite rows or the image files written to the data folder.
 */
namespace RalteBex.Tests;

/// <summary>Refreshing the data and downloading the item images.</summary>
public class RefreshTests
{
    [Fact]
    public void RefreshFillsTheDatabaseAndTheCatalogue()
    {
        using var phone = new Phone();
        var output = phone.Run(Phone.CashVan);
        // The refresh dialog reports how many items were stored.
        Assert.Contains("** dialog: تحديث البيانات | تم تحديث : 6 صنف | buttons: موافق", output);
        var screen = Phone.Last(output);
        Assert.Contains("button : مشروبات", screen);
        Assert.Contains("button : حلويات", screen);
        Assert.DoesNotContain("مستودع", screen);
        Assert.Contains("button : مياه - 1 (disabled)", screen);
        Assert.DoesNotContain("كولا", screen);
        using var db = phone.Database();
        // Users are saved locally without the plain passwords the service returned.
        Assert.Equal(0, db.ExecuteScalar<int>("select count(*) from User where Password in ('123456', '2222')"));
    }

    [Fact]
    public void ARefreshReplacesTheGroupPrices()
    {
        using var phone = new Phone();
        phone.Run(Phone.CashVan);
        using (var db = phone.Database())
            db.Execute("insert into ItemPrices (PRC_NO, CAT_NO, ITE_NO, CAT_SPRICE) values (?, ?, ?, ?)", 9, 0, 101, 0.5);
        var screen = Phone.Last(phone.Run("tap تحديث", "answer موافق", "tap خروج"));
        // The tile still shows price 1, so the planted 0.5 did not survive the refresh.
        Assert.Contains("button : مياه - 1 (disabled)", screen);
    }

    [Fact]
    public void ImagesAreDownloadedIntoTheAppDataFolder()
    {
        using var phone = new Phone();
        var output = phone.Run("tap تجريب سوبرماركت", "answer Yes", "answer موافق", "tap تحديث الصور", "answer ok");
        // The supermarket trial reports three images, and only files that were downloaded appear
        // in the data folder.
        Assert.Contains("** dialog: ELVINIA POS | 3 images downloaded | buttons: OK", Phone.Last(output));
        Assert.True(File.Exists(Path.Combine(phone.Data, "milk.png")));
        Assert.False(File.Exists(Path.Combine(phone.Data, "beans.png")));
    }
}
