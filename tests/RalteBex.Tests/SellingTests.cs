/*
 * Each test drives the invoice screens through typed touches after the cash-van login. It then
 * reads back the cart lines and total on the last screen, or the rows the app saved in its SQLite
 * database. The nested SalesMaster and SalesDetail classes map those tables for sqlite-net so
 * tests can read them or plant rows. Run calls on one Phone share state, because each call
 * restarts the app over the same data folder.
 */
using SQLite;

namespace RalteBex.Tests;

/// <summary>Selling: catalogue, new invoice, adding items, cart lines, header, save, find/edit/delete.</summary>
public class SellingTests
{
    /// <summary>
    /// Slices the screen from the cart list up to the total label. It throws when either marker is
    /// missing, because a -1 index makes an invalid range.
    /// </summary>
    static string Cart(string screen) => screen[screen.IndexOf("list cartItems:")..screen.IndexOf("label total:")];

    /// <summary>
    /// Returns the text after the total label. First throws if no line starts with it.
    /// </summary>
    static string Total(string screen) => screen.Split('\n').First(l => l.StartsWith("label total: "))["label total: ".Length..];

    [Fact]
    public void CatalogueShowsACategorysTilesAndATileAddsOne()
    {
        using var phone = new Phone();
        // In the sweets category, chocolate (2) is added by its tile and biscuit (1.5) by panel
        // index, giving 3.50.
        var screen = Phone.Last(phone.Run(Phone.AfterCashVan("tap حلويات", "tap جديد", "tap شوكولاتة - 2", "pick pnlItems 1")));
        Assert.DoesNotContain("مياه - 1", screen);
        Assert.Contains("  [0] شوكولاتة | السعر: 2 | الكمية: 1\n  [1] بسكويت | السعر: 1.5 | الكمية: 1", Cart(screen));
        Assert.Equal("3.50", Total(screen));
    }

    [Fact]
    public void TheTileNameButtonChargesTheGroupPrice()
    {
        using var phone = new Phone();
        // After the customer is picked, the chocolate tile shows and charges that customer's group
        // price of 1.75 instead of 2.
        var screen = Phone.Last(phone.Run(Phone.AfterCashVan("tap جديد", "tap الفاتورة", "tap btnCustomers", "type txt الامل", "tap بحث",
            "pick ItemsListView 0", "tap btnSave", "tap حلويات", "tap شوكولاتة - 1.75")));
        Assert.Contains("  [0] شوكولاتة | السعر: 1.75 | الكمية: 1", Cart(screen));
        // The invoice is saved, and a new invoice without a customer charges chocolate at the
        // plain price of 2 again.
        screen = Phone.Last(phone.Run("tap جديد", "tap الفاتورة", "tap btnCustomers", "type txt الامل", "tap بحث", "pick ItemsListView 0", "tap btnSave",
            "tap حلويات", "tap شوكولاتة - 1.75", "tap حفظ", "answer OK", "tap جديد", "tap شوكولاتة - 1.75"));
        Assert.Contains("  [0] شوكولاتة | السعر: 2 | الكمية: 1", Cart(screen));
    }

    [Fact]
    public void ACustomerPickedAtNewGetsTheGroupPrice()
    {
        using var phone = new Phone();
        // SelectCust makes a new invoice ask for a city and then a customer before selling.
        var screen = Phone.Last(phone.Run(Phone.AfterCashVan("tap اعدادات", "toggle SelectCust", "back", "tap جديد",
            "pick CityListView نابلس", "pick ItemsListView الامل", "pick pnlItems 0")));
        Assert.Contains("label customer: سوبرماركت الامل", screen);
        Assert.Contains("button : مياه - 0.8", screen);
        Assert.Contains("  [0] مياه | السعر: 0.8 | الكمية: 1", Cart(screen));
    }

    [Fact]
    public void NewInvoiceNumbersStartAtTheSettingThenFollowTheLast()
    {
        using var phone = new Phone();
        // The setting only seeds the first number. After invoice 50 is saved, the next new invoice
        // takes 51 from the last saved one.
        var output = phone.Run(Phone.AfterCashVan("tap اعدادات", "type invno 50", "back", "tap جديد"));
        Assert.Contains("label InvNo: 50", Phone.Last(output));
        output = phone.Run("tap جديد", "tap مياه - 1", "tap حفظ", "answer OK", "tap جديد");
        Assert.Contains("label InvNo: 51", Phone.Last(output));
    }

    [Fact]
    public void QueueNumberWrapsToOneAfterAHundred()
    {
        using var phone = new Phone();
        phone.Run(Phone.CashVan);
        using (var db = phone.Database())
            db.Insert(new SalesMaster { InvNo = 7, QueNo = 100, date = DateTime.Now, closed = true, audit = true });
        var output = phone.Run("tap اعدادات", "toggle ShowQueNo", "toggle PrintText", "back", "tap جديد", "tap مياه - 1", "tap حفظ", "answer OK", "tap طباعة");
        // The next invoice gets number 8, following 7, while its queue number wraps from 100 back
        // to 1.
        Assert.Contains("رقم الدور: 1\nالرقم : 8\n", Phone.Last(output).Replace("\r", ""));
    }

    /// <summary>
    /// Maps only the columns the tests read or set. sqlite-net matches properties to columns by
    /// name.
    /// </summary>
    [Table("SalesMaster")]
    class SalesMaster
    {
        [PrimaryKey] public int InvNo { get; set; }
        public int QueNo { get; set; }
        public DateTime date { get; set; }
        public string customerid { get; set; }
        public double total { get; set; }
        public double discount { get; set; }
        public double disper { get; set; }
        public bool closed { get; set; }
        public bool audit { get; set; }
    }

    /// <summary>
    /// Has no primary key, so the tests only read these rows through Table.
    /// </summary>
    [Table("SalesDetail")]
    class SalesDetail
    {
        public int InvNo { get; set; }
        public int ItemID { get; set; }
        public double Qty { get; set; }
        public double Price { get; set; }
    }

    [Fact]
    public void ItemsPageSearchesByNameAndFiltersByCategory()
    {
        using var phone = new Phone();
        var output = phone.Run(Phone.AfterCashVan("tap جديد", "tap اضف صنف", "type txt برتقال", "tap بحث"));
        Assert.Matches(@"list ItemsListView:\n  \[0\] عصير برتقال[^\n]*\nbutton", Phone.Last(output));
        // Filtering by the sweets category lists chocolate and biscuit only.
        output = phone.Run("tap جديد", "tap اضف صنف", "tap الانواع", "pick CategoryListView حلويات");
        Assert.Matches(@"list ItemsListView:\n  \[0\] شوكولاتة[^\n]*\n  \[1\] بسكويت[^\n]*\nbutton", Phone.Last(output));
        var screen = Phone.Last(phone.Run("tap جديد", "tap اضف صنف", "pick ItemsListView 1"));
        Assert.Contains("  [0] عصير برتقال | السعر: 3.5 | الكمية: 1", Cart(screen));
    }

    [Fact]
    public void ItemsCatalogAddsTheQuantityTyped()
    {
        using var phone = new Phone();
        // With ItemsCatalog on, the typed quantity 4 is added for orange juice: 4 × 3.5 = 14.00.
        var screen = Phone.Last(phone.Run(Phone.AfterCashVan("tap اعدادات", "toggle ItemsCatalog", "back", "tap جديد", "tap اضف صنف", "type qty 4", "pick pnlItems 1")));
        Assert.Contains("  [0] عصير برتقال | السعر: 3.5 | الكمية: 4", Cart(screen));
        Assert.Equal("14.00", Total(screen));
    }

    [Fact]
    public void BarcodeAddsAKnownItemAndReportsAnUnknownOne()
    {
        using var phone = new Phone();
        // Known barcode 6252002 adds biscuit. Unknown 123 must only show a label, with no app
        // error.
        var output = phone.Run(Phone.AfterCashVan("tap اعدادات", "toggle ShowBarcode", "toggle ShowTitle", "back", "tap جديد",
            "tap باركود", "type Barcode 6252002", "enter Barcode", "type Barcode 123", "enter Barcode"));
        Assert.DoesNotContain(">> app error", output);
        var screen = Phone.Last(output);
        Assert.Contains("  [0] بسكويت | السعر: 1.5 | الكمية: 1", Cart(screen));
        Assert.Contains("label label: Barcode not found 123", screen);
    }

    [Fact]
    public void EditingACartLineChangesItAndTheTotal()
    {
        using var phone = new Phone();
        var screen = Phone.Last(phone.Run(Phone.AfterCashVan("tap جديد", "tap مياه - 1", "tap مياه - 1", "tap عصير برتقال - 3.5", "pick cartItems 0",
            "type qty 150", "type notes بارد", "tap btnSave", "pick cartItems 2", "tap btnDelete", "pick cartItems 0", "tap btnSave")));
        Assert.Equal("\n  [0] مياه | السعر: 1 | الكمية: 150\n  [1] مياه | السعر: 1 | الكمية: 1\n", Cart(screen)["list cartItems:".Length..]);
        Assert.Equal("151.00", Total(screen));
    }

    [Theory]
    [InlineData("tap تجريب كاش فان", false)]
    [InlineData("tap تجريب مطعم", true)]
    public void PriceCanBeChangedOnlyWithChangePrice(string trial, bool editable)
    {
        using var phone = new Phone();
        var screen = Phone.Last(phone.Run(trial, "answer Yes", "answer موافق", "tap خروج", "tap جديد", "pick pnlItems 0", "pick cartItems 0", "type price 5", "tap btnSave"));
        Assert.Contains(editable ? "السعر: 5 |" : "السعر: 1 |", Cart(screen));
    }

    [Fact]
    public void RightsSurviveALoginFromTheLocalUsers()
    {
        using var phone = new Phone();
        // Logs out after the restaurant refresh so that the next Run logs in from the locally
        // stored users.
        phone.Run("tap تجريب مطعم", "answer Yes", "answer موافق", "tap خروج", "tap اعدادات", "tap تسجيل خروج");
        var screen = Phone.Last(phone.Run("type Account rest", "type UserName admin", "type Password admin", "tap دخول"));
        Assert.Contains("button btnEdit: تعديل", screen);
        Assert.Contains("button btnDelete: حذف", screen);
    }

    [Fact]
    public void HeaderTakesCustomerPayAndDiscountsAndRefusesCreditWithoutCustomer()
    {
        using var phone = new Phone();
        // Pay type credit without a customer is refused when the header is saved.
        var output = phone.Run(Phone.AfterCashVan("tap جديد", "tap مياه - 1", "pick cartItems 0", "type qty 3", "tap btnSave",
            "tap الفاتورة", "pick pay ذمم", "tap btnSave"));
        Assert.Contains("** dialog: ELVINIA POS | يجب احتيار العميل | buttons: موافق", Phone.Last(output));
        // Cart: 3 waters at 1, then one water at the group price 0.8, for 3.8. The 10% comes off
        // first and then the 2.5: 3.8 × 0.9 = 3.42, and 3.42 − 2.5 = 0.92.
        var screen = Phone.Last(phone.Run("tap جديد", "tap مياه - 1", "pick cartItems 0", "type qty 3", "tap btnSave",
            "tap الفاتورة", "pick pay ذمم", "tap btnCustomers", "type txt الامل", "tap بحث", "pick ItemsListView 0",
            "type discount 2.5", "type disper 10", "tap btnSave", "pick pnlItems 0", "tap الفاتورة", "tap btnSave"));
        Assert.Contains("label customer: سوبرماركت الامل", screen);
        Assert.Contains("button : مياه - 0.8", screen);
        Assert.Contains("  [1] مياه | السعر: 0.8 | الكمية: 1", Cart(screen));
        Assert.Equal("0.92", Total(screen));
    }

    [Fact]
    public void SumSameItemsMergesTheSameItem()
    {
        using var phone = new Phone();
        // With SumSameItems on, two taps and a catalogue quantity of 3 merge into one water line
        // of 5.
        var screen = Phone.Last(phone.Run(Phone.AfterCashVan("tap اعدادات", "toggle SumSameItems", "toggle ItemsCatalog", "back", "tap جديد",
            "tap مياه - 1", "tap مياه - 1", "tap اضف صنف", "type qty 3", "pick pnlItems 0")));
        Assert.Equal("\n  [0] مياه | السعر: 1 | الكمية: 5\n", Cart(screen)["list cartItems:".Length..]);
    }

    [Fact]
    public void SavingAnEmptyCartIsRefused()
    {
        using var phone = new Phone();
        // Saving with no cart lines shows a dialog instead of storing an invoice.
        var screen = Phone.Last(phone.Run(Phone.AfterCashVan("tap جديد", "tap حفظ")));
        Assert.Contains("** dialog: ELVINIA POS | You must add Items | buttons: OK", screen);
    }

    [Fact]
    public void SavingStoresTheInvoiceThenPrintsItAndStartsTheNext()
    {
        using var phone = new Phone();
        // AutoPrint writes the PNG receipt after the save, and AutoNew opens invoice 2.
        var output = phone.Run(Phone.AfterCashVan("tap اعدادات", "toggle AutoPrint", "toggle AutoNew", "back", "tap جديد",
            "tap الفاتورة", "tap btnCustomers", "pick ItemsListView 0", "type discount 2.5", "type disper 10", "tap btnSave",
            "tap مياه - 1", "tap عصير برتقال - 3.5", "pick cartItems 1", "type qty 5", "tap btnSave", "tap حفظ", "answer OK", "back"));
        Assert.Contains("dat=content://com.companyname.raltebex.fileprovider/files/invoice.png", output);
        Assert.Contains("label InvNo: 2", Phone.Last(output));
        using var db = phone.Database();
        var master = db.Table<SalesMaster>().Single();
        // Total: 1 + 5 × 3.5 = 18.5, then 18.5 × 0.9 = 16.65, then 16.65 − 2.5 = 14.15. C1 is the
        // first customer's id.
        Assert.Equal((1, "C1", 2.5, 10.0, 14.15), (master.InvNo, master.customerid, master.discount, master.disper, master.total));
        Assert.Equal(new[] { (1, 101, 1.0, 1.0), (1, 102, 5.0, 3.5) }, db.Table<SalesDetail>().ToList().Select(d => (d.InvNo, d.ItemID, d.Qty, d.Price)));
    }

    [Fact]
    public void InvoicesSavedAndEditedInARowAreAllKept()
    {
        using var phone = new Phone();
        var save = new[] { "tap جديد", "tap مياه - 1", "tap عصير برتقال - 3.5", "tap حفظ", "answer OK" };
        var edit = new[] { "tap بحث", "type txt 2", "tap بحث", "pick ItemsListView 0", "tap تعديل", "tap حفظ", "answer OK" };
        // Saves 25 two-line invoices, then opens and resaves invoice 2 three times.
        phone.Run(Phone.AfterCashVan(Enumerable.Repeat(save, 25).Concat(Enumerable.Repeat(edit, 3)).SelectMany(c => c).ToArray()));
        using var db = phone.Database();
        var numbers = Enumerable.Range(1, 25);
        // Both sides are sorted so row order in the tables does not matter. Exactly 25 masters
        // with two details each mean the edits added no rows.
        Assert.Equal(numbers, db.Table<SalesMaster>().ToList().Select(m => m.InvNo).Order());
        Assert.Equal(numbers.SelectMany(n => new[] { n, n }), db.Table<SalesDetail>().ToList().Select(d => d.InvNo).Order());
    }

    [Fact]
    public void SavedInvoicesAreFoundEditedAndDeleted()
    {
        using var phone = new Phone();
        // Invoice 1 is one water for the first customer, and the next Run saves invoice 2 as one
        // juice.
        phone.Run(Phone.AfterCashVan("tap جديد", "tap الفاتورة", "tap btnCustomers", "pick ItemsListView 0", "tap btnSave",
            "tap مياه - 1", "tap حفظ", "answer OK"));
        phone.Run("tap جديد", "tap عصير برتقال - 3.5", "tap حفظ", "answer OK");
        // A search by number 2 finds only the juice invoice, totalling 3.50.
        var screen = Phone.Last(phone.Run("tap بحث", "type txt 2", "tap بحث"));
        Assert.Matches(@"list ItemsListView:\n  \[0\] الرقم.: 2 [^\n]*الاجمالي.: 3.5\nlabel Total: 3.50", screen);
        screen = Phone.Last(phone.Run("tap بحث", "type cust النور", "tap بحث"));
        Assert.Matches(@"list ItemsListView:\n  \[0\] الرقم.: 1 [^\n]*محل النور[^\n]*\nlabel Total: 1.00", screen);

        // Adding a juice to invoice 1 makes it 1 + 3.5 = 4.5, and the search total becomes 4.5 +
        // 3.5 = 8.00.
        screen = Phone.Last(phone.Run("tap بحث", "pick ItemsListView 0", "tap تعديل", "tap عصير برتقال - 3.5", "tap حفظ", "answer OK", "tap بحث"));
        Assert.Contains("الرقم.: 1 | ", screen);
        Assert.Contains("label Total: 8.00", screen);

        // Answering No to the delete prompt keeps the invoice and the 8.00 total.
        screen = Phone.Last(phone.Run("tap بحث", "pick ItemsListView 0", "tap حذف", "answer No", "tap بحث"));
        Assert.Contains("label Total: 8.00", screen);
        // After Yes, only invoice 2 remains, so the total is 3.50.
        screen = Phone.Last(phone.Run("tap بحث", "pick ItemsListView 0", "tap حذف", "answer Yes", "answer OK", "tap بحث"));
        Assert.Contains("label Total: 3.50", screen);
        Assert.DoesNotContain("الرقم.: 1 | ", screen);
    }

    [Fact]
    public void AnEditedInvoiceKeepsItsQueueNumber()
    {
        using var phone = new Phone();
        // Two invoices get queue numbers 1 and 2. Invoice 1 is then opened and resaved.
        phone.Run(Phone.AfterCashVan("tap جديد", "tap مياه - 1", "tap حفظ", "answer OK", "tap جديد", "tap مياه - 1", "tap حفظ", "answer OK",
            "tap بحث", "type txt 1", "tap بحث", "pick ItemsListView 0", "tap تعديل", "tap حفظ", "answer OK"));
        using var db = phone.Database();
        Assert.Equal(1, db.Find<SalesMaster>(1).QueNo);
    }

    [Fact]
    public void InvoicesSavedAfterARestartCarryTheUser()
    {
        using var phone = new Phone();
        phone.Run(Phone.CashVan);
        // A note unique to this run is attached so the uploaded invoice can be picked out by it.
        var note = "restart-" + Guid.NewGuid();
        // This Run restarts the app on the stored login, saves an invoice carrying the note, and
        // posts it with the upload button.
        phone.Run("tap اعدادات", "back", "tap جديد", "tap مياه - 1", "tap btnNotes", "type notes " + note, "tap btnSave", "tap btnSave", "answer OK", "tap ترحيل");
        Assert.Contains("\"userid\":1,", UploadTests.Uploaded(note));
    }
}
