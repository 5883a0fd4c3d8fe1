/*
 * Shows items fetched from a DB in a bindable list and passes a picked item back to the MainPage
 * that opened it. loadData stores the DB, so it must run before the category and search handlers,
 * which reuse it. Picking an item closes the page, sets its quantity to one and hands it to
 * MainPage.addItem. The category button opens a CategoriesPage that gets this page and the same
 * DB.
 */
using System.Collections.ObjectModel;

namespace RalteBex;

public partial class ItemsPage : ContentPage
{
    /// <summary>
    /// The DB stays null until loadData runs.
    /// </summary>
    MainPage m; DB db;

    public ObservableCollection<Item> Items { get; set; }
    public ItemsPage(MainPage mainpage)
    {
        m = mainpage;
        InitializeComponent();

        Items = new ObservableCollection<Item>();
        
        // Binding to the page itself lets the XAML bind to Items.
        BindingContext = this;
    }
    public async void loadData(DB _db, int cat,string txt)
    {
        db = _db;
        Items.Clear();
        var l = await db.GetItemsAsync(cat,txt);
        int c = l.Count;
        // Shows at most 20 rows: for example, 35 results show only the first 20.
        if (c > 20) c = 20;
        for (int i = 0; i < c; i++)
        {
            // This rewrites the Image field on the returned items themselves, turning a stored
            // name into a full path under the app data folder.
            l[i].Image = Path.Combine(FileSystem.AppDataDirectory, l[i].Image);
            Items.Add(l[i]);
        }
    }
    private async void ItemsListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
    {
        // The page is closed first, and then the selected item is handed to MainPage.
        await Navigation.PopAsync(true);

        Item item = (Item)e.SelectedItem;
        // Quantity is reset to 1 on every pick.
        item.Qty = 1;
        m.addItem(item);
    }

    private async void Button_Clicked(object sender, EventArgs e)
    {
        await Navigation.PopAsync(true);
    }

    /// <summary>
    /// Unlike loadData, this lists every match; image names get the same app data folder prefix.
    /// </summary>
    private async void CategoryListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
    {
        Category cat = (Category)e.SelectedItem;

        Items.Clear();
        var l = await db.GetItemsAsync(cat.ID,"");
        for (int i = 0; i < l.Count; i++)
        {
            l[i].Image = Path.Combine(FileSystem.AppDataDirectory, l[i].Image);
            Items.Add(l[i]);
        }
    }

    private async void btnCategory_Clicked(object sender, EventArgs e)
    {
        var cp = new CategoriesPage(this);
        cp.loadData(this.db);
        await Navigation.PushAsync(cp, true);
    }

    private void Search_Clicked(object sender, EventArgs e)
    {
        // Search always uses category 0 and keeps the 20-row limit of loadData.
        loadData(db,0,txt.Text);
    }
}
