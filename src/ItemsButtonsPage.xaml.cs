/*
 * Lets the user pick an item for the main page. Categories load into a bound list, and choosing
 * one fills CatItems with display tiles. Tapping a tile hands the matching fetched item, stamped
 * with the typed quantity, back to MainPage and closes this page. Tile taps rely on showItems
 * having filled the items field first.
 */
using SQLite;
using System.Collections.ObjectModel;

namespace RalteBex;

public partial class ItemsButtonsPage : ContentPage
{
    MainPage m;
    int cat;
    /// <summary>
    /// Quantity given to each picked item until the entry is edited; it starts at 1.
    /// </summary>
    double qty = 1;
    DB db;
    List<Item> categories;
    /// <summary>
    /// Last list fetched by showItems. Tile taps look the picked item up here by ItemID, so the
    /// fetched item is passed on, not its display copy.
    /// </summary>
    List<Item> items;
    public ObservableCollection<Item> CatItems { get; set; }
    public ObservableCollection<Category> Categories { get; set; }

    public ItemsButtonsPage(MainPage _m, DB _db)
    {
        m = _m;
        db = _db;
        InitializeComponent();

        CatItems = new ObservableCollection<Item>();
        Categories = new ObservableCollection<Category>();
        // Binding the page to itself lets the XAML bind directly to CatItems and Categories.
        this.BindingContext = this;
    }

    public async void loadData(DB _db)
    {

        db = _db;
        Categories.Clear();
        List<Category> cats = await db.GetCategoriesAsync(true);

        int cs = cats.Count;
        // Only the first 20 categories get buttons.
        if (cats.Count > 20) cs = 20;

        for (int i = 0; i < cs; i++)
        {
            Categories.Add(cats[i]);
        }
        // Preselects the first category so items appear without a tap.
        if (Categories.Count > 0)
            showItems(Categories[0].ID);
    }
    private async void ContentPage_Loaded(object sender, EventArgs e)
    {
        

    }

    private void btnCategory_Clicked(object sender, EventArgs e)
    {

        this.pnlItems.Clear();
        Button B = sender as Button;
        showItems(int.Parse(B.CommandParameter.ToString()));
    }

    private async void showItems(int id)
    {
        // The stored size is zero-based, and the tile side is 80 times that plus one, so a setting
        // of 1 gives 160.
        int size = Preferences.Get("ItemsSize", 0) + 1;

        int color = Preferences.Get("ItemsBackColor", 0 );

        items = await db.GetItemsAsync(id,"");
        // Cleared after the fetch, so of two quick category taps only the last one's tiles stay.
        CatItems.Clear();
        for (int i = 0; i < items.Count; i++)
        {

            CatItems.Add(new Item
            {
                Width = 80 * size,
                Height = 80 * size,
                ItemID = items[i].ItemID,
                Name = items[i].Name,
                Price = items[i].Price,
                Image = Path.Combine(FileSystem.AppDataDirectory, items[i].Image)
            });

        }
    }

    private void btnImage_Clicked(object sender, EventArgs e)
    {
        ImageButton B = sender as ImageButton;
        for (int i = 0; i < items.Count; i++)
            if (items[i].ItemID == int.Parse(B.CommandParameter.ToString()))
            {
                // Qty is set on the fetched item itself before MainPage receives it.
                items[i].Qty = qty;
                Navigation.PopAsync();
                this.m.addItem(items[i]);
            }
        
    }

    private void btnItem_Clicked(object sender, EventArgs e)
    {
        Button B = sender as Button;
        for (int i= 0; i < items.Count; i++)
        if(items[i].ItemID ==  int.Parse(B.CommandParameter.ToString()))
            {
                items[i].Qty = qty;
                Navigation.PopAsync();
                this.m.addItem(items[i]);
            }
    }

    private void qty_TextChanged(object sender, TextChangedEventArgs e)
    {
        Entry E = sender as Entry;

        // Later picks use whatever DB.parse returns for the typed text.
        this.qty = DB.parse(E.Text);
    }
}
