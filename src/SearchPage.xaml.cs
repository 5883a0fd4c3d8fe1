/*
 * Lists sales records found by a number or by customer text, shows the sum of their totals, and
 * passes a chosen record back to the main page it was opened from. Both page load and the Search
 * button run loadData, which refills the bound Items collection.
 */
using System.Collections.ObjectModel;
namespace RalteBex;
public partial class SearchPage : ContentPage
{
    public ObservableCollection<SalesMaster> Items { get; set; }
    DB db = new DB();
    MainPage m;
    public SearchPage(MainPage mainpage)
    {
        m = mainpage;
        InitializeComponent();
        Items = new ObservableCollection<SalesMaster>();
        BindingContext = this;
    }
    public async void loadData()
    {
        // Clearing first keeps repeated searches from adding to earlier results.
        Items.Clear();
        int rf = 0;
        // The "0" prefix makes empty or null text parse as 0: "" becomes "0", and "42" becomes
        // "042", which is 42. Text that is not a number fails to parse, so rf is 0.
        int.TryParse("0" + txt.Text, out rf);
        List<SalesMaster> lst;

        // A non-empty customer box takes priority, so the number is used only when that box is
        // blank.
        if (cust.Text == null || cust.Text.Equals(""))
        {
            lst = await db.GetSalesMasterAsync(rf);
        }
        else
        {
            lst = await db.GetSalesMasterAsync(cust.Text);
        }
        double total=0;

        for (int i = 0; i < lst.Count; i++)
        {
            total += lst[i].total;
            Items.Add(lst[i]);
        }
        Total.Text = total.ToString("N2");// Show the sum of the invoice totals

    }
    private async void ItemsListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
    {
        // The page closes first, then loadRec gives the selected record to the main page.
        await Navigation.PopAsync(true);
        var item = (SalesMaster)e.SelectedItem;
        m.loadRec(item);
    }
    private async void Button_Clicked(object sender, EventArgs e)
    {
        await Navigation.PopAsync(true);
    }
    private void Search_Clicked(object sender, EventArgs e)
    {
        loadData();

    }

    private void ContentPage_Loaded(object sender, EventArgs e)
    {
        loadData();

    }
}
