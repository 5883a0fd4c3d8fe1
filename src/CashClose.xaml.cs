/*
 * Builds a cash-close summary page: loadData totals the sales masters returned by
 * GetSalesMasterAsync(false) by payment code and adds a stored opening cash amount into the bound
 * Items list. Closing marks those masters audited and reloads the summary.
 */
using System.Collections.ObjectModel;
using Microsoft.Maui.Platform;
using Microsoft.Maui.Storage;
using SQLite;

namespace RalteBex;

public partial class CashClose : ContentPage
{
    MainPage m;
    /// <summary>
    /// Stays null until loadData runs, so the two action handlers need loadData to have been called
    /// first.
    /// </summary>
    DB db;
    public ObservableCollection<Cash> Items { get; set; }
    public CashClose(MainPage mainpage)
    {
        m = mainpage;
        InitializeComponent();
        Items = new ObservableCollection<Cash>();
        // Binding to the page itself lets the XAML reach Items.
        BindingContext = this;
    }

    public class Cash
    {
        [PrimaryKey]
        public int ID { get; set; }

        public string Name { get; set; }
       
        public double total { get; set; }

    }
    public async void loadData(DB _db)
    {
        Items.Clear();
        db = _db;
        // Pay 1 adds to cash, 2 to credit and 3 to visa; any other code is left out of all three
        // totals.
        double cash = 0, credit = 0, visa = 0; 
        List<SalesMaster> masters = await db.GetSalesMasterAsync(false);
        for(int i = 0; i < masters.Count; i++)
        {
            switch (masters[i].pay)
            {
                case 1:
                    cash = cash + masters[i].total;

                    break;
                case 2:
                    credit = credit + masters[i].total;
                    break;
                case 3:
                    visa =visa + masters[i].total;
                    break;
            }
        }
        double openCash=0;
        // If the stored text is not a number, TryParse sets openCash to 0.
        double.TryParse(Preferences.Get("OpenCash", "0"), out openCash);
        Items.Add(new Cash { ID = 0, Name = "عهدة الصندوق", total = openCash });
        Items.Add(new Cash { ID = 1, Name = "نقدي", total = cash });
        Items.Add(new Cash { ID = 2, Name = "ذمم", total = credit });
        Items.Add(new Cash { ID = 3, Name = "فيزا", total = visa });
    }
    private async void Button_Clicked(object sender, EventArgs e)
    {
        await Navigation.PopAsync(true);
    }

    private async void Button_Clicked_1(object sender, EventArgs e)
    {
        // The text is stored as typed, so a non-numeric entry shows as 0 after the reload.
        Preferences.Set("OpenCash", await DisplayPromptAsync("عهدة الصندوق", "ادخل المبلغ"));
        loadData(db);
    }

    private async void Button_Clicked_2(object sender, EventArgs e)
    {
        List<SalesMaster> salesMasters = await db.GetSalesMasterAsync(false);
        for(int i = 0; i < salesMasters.Count; i++)
        {
            salesMasters[i].audit = true;
            // Each master is saved separately, one update per record.
            await db.UpdateSalesMasterAsync(salesMasters[i]);
        }
        loadData(db);
        await DisplayAlert("ELVINIA POS", "تم اغلاق الصندوق ", "OK");

    }
}
