/*
 * Each test logs in through the cash-van trial, drives the screens with typed touches, and then
 * checks one of three things: the last printed screen, the file handed to the viewer, or the
 * SQLite database left in the data folder. Several tests call Run more than once on one Phone.
 * Each call restarts the app over the state that earlier calls stored.
 */
namespace RalteBex.Tests;

/// <summary>Print, cash close, settings, accounting portal, define items.</summary>
public class OfficeTests
{
    /// <summary>
    /// Starts an invoice, opens its header, picks the first customer in the list, adds one water
    /// tile, saves and confirms the dialog.
    /// </summary>
    static readonly string[] SaveForCustomer0 =
    {
        "tap جديد", "tap الفاتورة", "tap btnCustomers", "pick ItemsListView 0", "tap btnSave", "tap مياه - 1", "tap حفظ", "answer OK",
    };

    [Fact]
    public void TextReceiptIsWrittenAndHandedToTheViewer()
    {
        using var phone = new Phone();
        // PrintText and ShowQueNo are switched on before saving. Print is tapped twice: a single
        // tap shows the HTML receipt, as the next test checks, and the second tap hands the file
        // to the viewer.
        var output = phone.Run(Phone.AfterCashVan(new[] { "tap اعدادات", "toggle PrintText", "toggle ShowQueNo", "back" }
            .Concat(SaveForCustomer0).Append("tap طباعة").Append("tap طباعة").ToArray())).Replace("\r", "");
        var receipt = Phone.Last(output);
        Assert.Contains(">> intent Intent { act=android.intent.action.VIEW dat=content://com.companyname.raltebex.fileprovider/files/invoice.txt typ=text/plain", receipt);
        Assert.Contains(">> viewer shows:", receipt);
        Assert.Contains("كاش فان التجريبي\nتوزيع المواد الغذائية\nهاتف 022950000\n", receipt);
        // On a fresh install the first invoice gets both queue number 1 and invoice number 1.
        Assert.Contains("رقم الدور: 1\nالرقم : 1\n", receipt);
        Assert.Contains("العميل :   محل النور\nالهاتف :  0599000001\nالعنوان :   رام الله - الشارع الرئيسي\nالموظف : vanuser\n", receipt);
        // One water at price 1 prints quantity, price and line total as 1.00 each.
        Assert.Contains("مياه\n1.00    1.00  1.00\n", receipt);
        Assert.Contains("الاجمالي : 1.00\n--------------\nشكرا لزيارتكم\nالبضاعة المباعة لا ترد", receipt);
    }

    [Fact]
    public void AReceiptWithoutACustomerShowsNoPhoneOrAddress()
    {
        using var phone = new Phone();
        var screen = Phone.Last(phone.Run(Phone.AfterCashVan("tap جديد", "tap مياه - 1", "tap حفظ", "answer OK", "tap طباعة")));
        Assert.Contains("<td>مياه</td>", screen);
        Assert.DoesNotContain("الهاتف :", screen);
        Assert.DoesNotContain("العنوان :", screen);
    }

    [Fact]
    public void HtmlReceiptLeavesOutEmptyLinesAndIsCapturedAsAnImage()
    {
        using var phone = new Phone();
        // List index 2 is the restaurant customer, and pnlItems 0 adds the first catalogue tile
        // without tapping its name.
        var output = phone.Run(Phone.AfterCashVan("tap جديد", "tap الفاتورة", "tap btnCustomers", "pick ItemsListView 2", "tap btnSave",
            "pick pnlItems 0", "tap حفظ", "answer OK", "tap طباعة", "tap طباعة"));
        var screen = Phone.Last(output);
        Assert.Contains("<td colspan=3>مطعم السلام</td>", screen);
        Assert.DoesNotContain("الهاتف :", screen);
        // ShowQueNo stays off here, so the receipt has no queue line.
        Assert.DoesNotContain("رقم الدور", screen);
        // The 0.80 is the restaurant's group price for water instead of the tile's price of 1.
        Assert.Contains("<td>مياه</td><td >1.00</td> <td >0.80</td>", screen);
        Assert.Contains("dat=content://com.companyname.raltebex.fileprovider/files/invoice.png typ=image/png", screen);
        Assert.Contains(">> viewer shows invoice.png:", screen);
    }

    [Fact]
    public void CashCloseTotalsUnauditedInvoicesAndClosesThem()
    {
        using var phone = new Phone();
        // One 3.5 juice is sold, then the cash-close screen takes an opening float of 100 through
        // its dialog.
        var output = phone.Run(Phone.AfterCashVan("tap جديد", "tap عصير برتقال - 3.5", "tap حفظ", "answer OK",
            "tap جرد الصندوق", "tap عهدة الصندوق", "answer 100"));
        // The cash row holds the unaudited 3.5 sale, and the credit and card rows stay 0.
        Assert.Contains("list CategoryListView:\n  [0] عهدة الصندوق | 100\n  [1] نقدي | 3.5\n  [2] ذمم | 0\n  [3] فيزا | 0\n", Phone.Last(output));
        output = phone.Run("tap جرد الصندوق", "tap اغلاق الصندوق");
        Assert.Contains("** dialog: ELVINIA POS | تم اغلاق الصندوق  | buttons: OK", Phone.Last(output));
        // Once the register is closed, the sold invoice is no longer counted, so cash drops back
        // to 0.
        Assert.Contains("  [1] نقدي | 0\n", Phone.Last(output));
    }

    [Fact]
    public void SettingsAreStoredAndTheMainPageFollowsThem()
    {
        using var phone = new Phone();
        // Index 2 of the ItemsSize picker is the large size that the settings screen shows below.
        var output = phone.Run(Phone.AfterCashVan("tap اعدادات", "toggle btnMenu", "toggle btnPrint", "pick ItemsSize 2", "back", "tap اعدادات"));
        var settings = Phone.Last(output);
        Assert.Contains("switch btnMenu: on", settings);
        Assert.Contains("switch btnPrint: on", settings);
        Assert.Contains("picker ItemsSize: كبير of", settings);
        // An invoice is saved first so the main page shows its buttons after a sale.
        var main = Phone.Last(phone.Run("tap جديد", "tap مياه - 1", "tap حفظ", "answer OK"));
        Assert.Contains("button btnMenu: القوائم", main);
        Assert.Contains("button btnPrint: طباعة", main);
        // Toggling btnPrint a second time switches it off, so the button leaves the main page.
        main = Phone.Last(phone.Run("tap اعدادات", "toggle btnPrint", "back", "tap جديد", "tap مياه - 1", "tap حفظ", "answer OK"));
        Assert.DoesNotContain("btnPrint", main);
    }

    [Fact]
    public void SettingsLogOutUpdateAndDeleteInvoicesBehindThePassword()
    {
        using var phone = new Phone();
        phone.Run(Phone.AfterCashVan("tap جديد", "tap مياه - 1", "tap حفظ", "answer OK"));
        // The wrong password 1234 leaves the invoices in place, so the search total still shows
        // the saved 1.00. The update button only opens the browser.
        var output = phone.Run("tap اعدادات", "tap تحديث البرنامج", "type Password 1234", "tap مسح الفواتير", "back", "tap بحث");
        Assert.Contains(">> browser opens https://downloads.example/", output);
        Assert.Contains("label Total: 1.00", Phone.Last(output));
        // With 2225 the delete goes ahead, and both the search total and the SalesDetail table
        // come back empty.
        output = phone.Run("tap اعدادات", "type Password 2225", "tap مسح الفواتير", "answer OK", "back", "tap بحث");
        Assert.Contains("label Total: 0.00", Phone.Last(output));
        using (var db = phone.Database())
            Assert.Equal(0, db.ExecuteScalar<int>("select count(*) from SalesDetail"));
        // The output is split on the echoed logout command, and what follows must begin with the
        // login page.
        Assert.StartsWith("== تسجيل الدخول [LoginPage]", phone.Run("tap اعدادات", "tap تسجيل خروج").Split("$ tap تسجيل خروج\n")[1]);
    }

    [Fact]
    public void AccountingPortalCarriesTheStoredLogin()
    {
        using var phone = new Phone();
        var screen = Phone.Last(phone.Run(Phone.AfterCashVan("tap محاسبة")));
        // The stored account, user and password are passed to the portal as query parameters.
        Assert.Contains("webview webview: https://gcc.pos-portal.example/?db=cashvan&user=vanuser&pass=123456", screen);
    }

    [Fact]
    public void DefinedItemsAreSearchedFilteredEditedAndSaved()
    {
        using var phone = new Phone();
        // btnMenu is switched on so the lists menu is reachable from the main page after a sale.
        var output = phone.Run(Phone.AfterCashVan("tap اعدادات", "toggle btnMenu", "back", "tap جديد", "tap مياه - 1", "tap حفظ", "answer OK",
            "tap القوائم", "tap تعريف الاصناف", "type txt شو", "tap بحث"));
        // Searching for the typed text leaves chocolate as the only row.
        Assert.Matches(@"list ItemsListView:\n  \[0\] شوكولاتة[^\n]*\nbutton", Phone.Last(output));
        output = phone.Run("tap القوائم", "tap تعريف الاصناف", "tap الانواع", "pick CategoryListView مشروبات");
        // Filtering by the drinks category lists water, orange juice and cola in that order.
        Assert.Matches(@"\[ListItems\][^$]*list ItemsListView:\n  \[0\] مياه[^\n]*\n  \[1\] عصير برتقال[^\n]*\n  \[2\] كولا[^\n]*\nbutton", Phone.Last(output));
        // Row 1 of the drinks list is renamed, moved to sweets and repriced to 4, and the three
        // backs return to the main page.
        output = phone.Run("tap القوائم", "tap تعريف الاصناف", "tap الانواع", "pick CategoryListView مشروبات", "pick ItemsListView 1",
            "type Name عصير تفاح", "pick CategoryID حلويات", "type Price 4", "tap حفظ", "answer Ok", "back", "back", "back", "tap حلويات");
        Assert.Contains("button : عصير تفاح - 4", Phone.Last(output));
        using var db = phone.Database();
        // Editing name, category and price leaves the item's image and quantity columns as they
        // were.
        Assert.Equal("juice.png", db.ExecuteScalar<string>("select Image from Item where ItemID = 102"));
        Assert.Equal(80, db.ExecuteScalar<double>("select Qty from Item where ItemID = 102"));
    }
}
