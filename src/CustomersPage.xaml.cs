/*
 * Lets the user pick a customer and passes the choice back to the page that opened it. City
 * lookups start loading as soon as the page is built. When showcity is true, only the city list
 * shows at first; picking a city reveals the customer list and search box, filled with that city's
 * customers. The search button reloads customers by the typed text. Selecting a customer closes
 * the page and hands the customer to the invoice editor if one was given, otherwise to the main
 * page.
 */
using System;
using System.Collections.ObjectModel;


namespace RalteBex;

public partial class CustomersPage : ContentPage
{
    private MainPage m;
    private EditInvoice inv;
    private DB db;
    private Lookups lookup;
    public Customer item;


    public ObservableCollection<Customer> Items { get; set; }
    public ObservableCollection<Lookups> LookupsItems { get; set; }

    public CustomersPage(MainPage p1, EditInvoice p2, DB _db, bool showcity)
    {
        db = _db;
        
        m = p1;
        inv = p2;
        InitializeComponent();
        Items = new ObservableCollection<Customer>();
        LookupsItems = new ObservableCollection<Lookups>();
        BindingContext = this;
      
        // loadCities is async void and not awaited, so the constructor returns before the cities
        // arrive; the bound list fills as LookupsItems is updated.
        loadCities();
        if(showcity == true)
        {
            ItemsListView.IsVisible = false;
            txt.IsVisible = false;
            Search.IsVisible = false;
            CityListView.IsVisible = true;
        }
            
    

   }
    private async void loadCities()
    {
        LookupsItems.Clear();
        var items = await db.GetLookupsAsync(1);
        for (int i = 0, l = items.Count; i < l; i++)
        {
            LookupsItems.Add(items[i]);
        }
    }

    public async void loadData(DB db, string txt,int city)
    {
        // Items is cleared and refilled rather than replaced, so the list view bound to it keeps
        // the same collection instance.
        Items.Clear();
        var items = await db.GetCustomersAsync(txt,city);
        for (int i = 0, l = items.Count; i < l; i++)
        {
            Items.Add(items[i]);
        }
       


    }

   

    async void LookupsItemsListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
    {
        txt.IsVisible = true;
        Search.IsVisible = true;
        ItemsListView.IsVisible = true;
        CityListView.IsVisible = false;
        Lookups city = (Lookups)e.SelectedItem;
        loadData(db, "", city.id);

    }

    async void ItemsListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
    {
        // The page is popped before setCustomer runs, so the customer reaches the caller after
        // navigation has returned to it.
        await Navigation.PopAsync(true);
        item = (Customer)e.SelectedItem;
        // The invoice editor takes priority; m receives the customer only when no invoice editor
        // was passed in.
        if(inv != null)
        {
            inv.setCustomer(item);
        }
        else
        {
            m.setCustomer(item);
        }

    }

    async void Button_Clicked(object sender, EventArgs e)
    {
        await Navigation.PopAsync(true);
    }

    void Search_Clicked(object sender, EventArgs e)
    {
        // This passes city 0, not the city picked earlier in the list.
        loadData(db,txt.Text, 0);
    }




}
