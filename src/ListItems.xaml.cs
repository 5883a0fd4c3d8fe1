/*
 * A page that lists items fetched from the database through a bound observable collection,
 * filtered by category and search text, and opens a detail page for a tapped item. loadData must
 * run first because it stores the database that the search, category and selection handlers reuse.
 * The category button pushes a categories page whose list selection is routed back here to reload
 * the items.
 */
using System.Collections.ObjectModel;

namespace RalteBex;

public partial class ListItems : ContentPage
{
    MainPage m;
    public ObservableCollection<Item> Items { get; set; }
    DB db;
    public ListItems(MainPage mainpage)
    {
        m = mainpage;
        InitializeComponent();
        Items = new ObservableCollection<Item>();       
        // Binding to the page itself lets the XAML reach Items.
        BindingContext = this;
    }
    public async void loadData(DB _db,int cat,string txt)
    {
        db = _db;
        Items.Clear();
        List<Item> items = await db.GetItemsAsync(cat, txt);
        int i = items.Count;
        // Only the first 20 results are shown, so 35 matches display 20.
        if(i > 20)
        {
            i = 20;
        }
        for (int x=0 ; x < i; x++)
        {
            items[x].Image = Path.Combine(FileSystem.AppDataDirectory, items[x].Image);
            Items.Add(items[x]);
        }
    }
    async void ItemsListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
    {
        Define.DefineItem c = new Define.DefineItem(db);
        c.loadData((Item)e.SelectedItem);
        await Navigation.PushAsync(c);
    }
    async void Button_Clicked(object sender, EventArgs e)
    {
        await Navigation.PopAsync(true);
    }

    async void CategoryListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
    {
        Category ca = (Category)e.SelectedItem;
        Items.Clear();
        // The empty text means no name filter. This path shows every item in the category, its
        // image made absolute as in loadData.
        List<Item> items = await db.GetItemsAsync(ca.ID, "");
        for (int i=0; i<items.Count; i++)
        {
            items[i].Image = Path.Combine(FileSystem.AppDataDirectory, items[i].Image);
            Items.Add(items[i]);
        }
    }
    async void btnCategory_Clicked(object sender, EventArgs e)
    {
        CategoriesPage cp = new CategoriesPage(null);
        // Hooking this handler onto the other page's list makes a category choice reload items
        // here.
        cp.FindByName<ListView>("CategoryListView").ItemSelected += CategoryListView_ItemSelected;
        cp.loadData(db);
        await Navigation.PushAsync(cp);
    }

    private void Search_Clicked(object sender, EventArgs e)
    {
        // Searches with category 0 and the entry's text, reusing the stored database.
        loadData(db, 0 ,txt.Text);
    }
}
