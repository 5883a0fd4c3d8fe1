/*
 * Runs the main sales screen of a point-of-sale app. It restores the signed-in session from
 * preferences, keeps the cart in the bound Items collection, and fills category and item tiles
 * from the local database through db. Tapping a tile or scanning a barcode copies an item into
 * Items through addItem, which recomputes the shown total. Save deletes whatever is stored under
 * the invoice number and writes the master and detail rows again. A dispatcher timer calls the
 * upload handler every minute, and enable switches the toolbar between browse mode and edit mode,
 * while other pages call back through public methods such as setCustomer, loadRec and
 * updateInvoice.
 */
using RalteBex.Define;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Net.Http;

namespace RalteBex
{
    public partial class MainPage : ContentPage
    {

        private readonly HttpClient _httpClient;
        int count = 0;
        private IDispatcherTimer timer;
        bool loaded = false;
        /// <summary>
        /// Items of the category that showItems loaded last. btnItem_Clicked and btnImage_Clicked
        /// look up tapped tiles here, so it is null until a category has been shown.
        /// </summary>
        List<Item> items;
        /// <summary>
        /// Per-group price rows loaded by showItems. getCustPrice scans them, so they must be
        /// loaded before any price lookup runs.
        /// </summary>
        List<ItemPrices> prices;
        /// <summary>
        /// When no account is stored, the constructor opens the login page and returns before
        /// InitializeComponent, so this instance gets no controls, no collections and no timer.
        /// </summary>
        public MainPage()
        {
            if (Preferences.Get("account", "").Equals(""))
            {
                // Field initializers run before the constructor body, so db is already created
                // when it is handed to the login page.
                LoginPage p = new LoginPage(db);
                Navigation.PushAsync(p);
                return;
            }

            // The session values live in static fields on DB and are loaded only while acc is
            // still null, so later instances of this page reuse them without reading preferences
            // again.
            if (DB.acc == null)
            {
                DB.branch = Preferences.Get("branch", "");
                DB.acc = Preferences.Get("account", "");
                DB.user = Preferences.Get("username", "");
                // The password is kept in the encrypted storage; one that an earlier version stored in
                // the plain preferences is read there once and moved.
                DB.pass = SecureStorage.GetAsync("password").Result;
                // SecureStorage gives null when nothing is stored under the key. The plain
                // preference then defaults to an empty string, so with no password anywhere an
                // empty password is written to secure storage.
                if (DB.pass == null)
                {
                    DB.pass = Preferences.Get("password", "");
                    SecureStorage.SetAsync("password", DB.pass).Wait();
                    Preferences.Remove("password");
                }
                try
                {
                    // Each permission flag defaults to true and userno defaults to 0 when no value
                    // was saved.
                    DB.canEdit = Preferences.Get("canEdit", true);
                    DB.canDelete = Preferences.Get("canDelete", true);
                    DB.ChangePrice = Preferences.Get("ChangePrice", true);
                    DB.userno = Preferences.Get("userno", 0);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }

            InitializeComponent();

            
            _httpClient = new HttpClient();

            Items = new ObservableCollection<Item>();
            CatItems = new ObservableCollection<Item>();
            Categories = new ObservableCollection<Category>();
            SalesMasters = new ObservableCollection<SalesMaster>();
            BindingContext = this;
            enable(false);
            // A dispatcher timer ticks on the page's UI thread, so the upload handler can set
            // label text directly. 60000 ms gives one upload attempt per minute.
            timer = this.Dispatcher.CreateTimer();
            timer.Interval = TimeSpan.FromMilliseconds(60000);
            timer.Tick += (s, e) =>
            {
                // Null sender and args are passed, and btnUpload_Clicked reads neither.
                btnUpload_Clicked(null, null);
            };
            timer.Start();
            
        }

        private DB db = new DB();
        public ObservableCollection<Item> Items { get; set; }
        public ObservableCollection<Item> CatItems { get; set; }
        public ObservableCollection<Category> Categories { get; set; }

        public ObservableCollection<SalesMaster> SalesMasters { get; set; }

        /// <summary>
        /// With SumSameItems off, every call adds a new cart row. With it on, a row with the same
        /// ItemID has its quantity raised instead: a row of 2 plus an added 3 becomes one row of 5,
        /// rebuilt with the Name, ItemID, UnitID and Price of the row already in the cart.
        /// </summary>
        public void addItem(Item item)
        {
            // Each cart row gets its own Item, so editing one row leaves the other rows alone.
            item = new Item() { Name = item.Name, ItemID = item.ItemID, UnitID = item.UnitID, Price = item.Price, Qty = item.Qty, Bonus = item.Bonus, Note = item.Note };
            if (Preferences.Get("SumSameItems", false))
            {
                int z = findItem(item);
                // Shows the index that was found, or -1 when the item is new to the cart.
                label.Text = z.ToString();
                if (z<0)
                    Items.Add(item);
                else
                {
                    // Assigning a new element, rather than changing Qty in place, makes the
                    // ObservableCollection raise a Replace change for that index.
                    Items[z] = new Item() { Name = Items[z].Name, ItemID = Items[z].ItemID, UnitID = Items[z].UnitID, Price = Items[z].Price, Qty = Items[z].Qty + item.Qty };
                }

            }
            else
                Items.Add(item);
            
            calcTotals();
        }


        /// <summary>
        /// Sums Price times Qty over the cart, takes off the percentage in disper, then subtracts
        /// the flat amount in discount. Example: rows 10×2 and 5×4 make 40, disper 10 leaves 36,
        /// and discount 6 leaves 30, shown as 30.00. Swapping the two steps would give a different
        /// result.
        /// </summary>
        public void calcTotals()
        {
            double t = 0;
            for (int i = 0; i < Items.Count; i++)
            {
                t += Items[i].Price * Items[i].Qty;
            }
            t -= t * DB.parse(disper.Text) / 100;
            t -= DB.parse(discount.Text);
            // N2 adds group separators for the current culture. double.Parse in btnSave_Clicked
            // accepts them by default, so the saved total round-trips.
            total.Text = t.ToString("N2");
        }

        /// <summary>
        /// Non-numeric, empty or null text yields 0 because TryParse leaves the out value at zero.
        /// </summary>
        private int parse(string s)
        {
            int i = 0;
            Int32.TryParse(s, out i);
            return i;
        }
        

        /// <summary>
        /// Compares ItemID only, not UnitID or Price, and returns the first matching index or -1
        /// for an empty or unmatched cart.
        /// </summary>
        private int findItem(Item item)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].ItemID == item.ItemID )
                {
                    return i;
                }
            }
            return -1;
            
        }

        /// <summary>
        /// When SumSameItems is on, for each later row with the same ItemID, the earlier row's Qty
        /// goes up by one and the later row is removed. It reads Items[0] before the loop, so the
        /// cart must hold at least one row.
        /// </summary>
        private void sumSameItems()
        {
            if (!Preferences.Get("SumSameItems", false))
                return;
            label.Text = "qty=" + Items[0].Qty + " name=" + Items[0].Name;
            for (int i = 0; i < Items.Count; i++)
            {
                for (int j = i + 1; j < Items.Count; j++)
                {
                    if (Items[i].ItemID == Items[j].ItemID)
                    {
                        Items[i].Qty = Items[i].Qty + 1;
                        Items.RemoveAt(j);
                    }
                }
            }

            // Changing Qty in place raises no collection change, so the source is detached and
            // reattached to make the list read the rows again.
            cartItems.ItemsSource = null;
            cartItems.ItemsSource = Items;
            
        }

        /// <summary>
        /// Saving rewrites the invoice. deleteRecord first removes the master and every detail row
        /// stored under InvNo, then the master and one detail row per cart row are inserted, so
        /// saving an edited invoice again leaves no old detail rows behind.
        /// </summary>
        private async void btnSave_Clicked(object sender, EventArgs e)
        {
            if (Items.Count <= 0)
            {
                msg("You must add Items");
                return;
            }
            // Read once, before the delete, so the master and all detail rows use the same number.
            int invno = parse(InvNo.Text);
            await deleteRecord();
            // date.Text goes back through DateTime.Parse, so it has to stay in a form that parse
            // accepts, such as the yyyy-MM-dd HH:mm written by clear and loadRec. closed is set to
            // false on every save, including a save of an invoice stored earlier.
            await db.SaveSalesMasterAsync(new SalesMaster()
            {
                InvNo = invno,
                QueNo = parse(queno.Text),
                date = DateTime.Parse(date.Text),
                total = double.Parse(total.Text),
                customer = customer.Text,
                customerid = customerid.Text,
                customercat = DB.parseInt(customercat.Text),
                pay = parse(pay.Text),
                notes = notes.Text,
                discount = DB.parse(discount.Text),
                disper = DB.parse(disper.Text),
                userid = DB.userno,
                branch = DB.branch,
                closed = false
            });

            for (int i = 0; i < Items.Count; i++)
            {
                await db.SaveSalesDetailAsync(new SalesDetail()
                {
                    InvNo = invno,
                    Name = Items[i].Name,
                    ItemID = Items[i].ItemID,
                    Qty = Items[i].Qty,
                    Bonus = Items[i].Bonus,
                    Price = Items[i].Price,
                    UnitID = Items[i].UnitID,
                    Note = Items[i].Note

                });

            }

            // The dialog is awaited, so the form returns to browse mode only after it is
            // dismissed.
            await DisplayAlert("ELVINIA POS", "تم الحفظ", "OK");
            enable(false);
            // Print is started before New. btnPrint_Clicked reads InvNo before its first await,
            // and newInv then resets it to 0 through clear.
            if (Preferences.Get("AutoPrint", false))
                btnPrint_Clicked(null, null);
            if (Preferences.Get("AutoNew", false))
                btnNew_Clicked(null, null);

        }

        /// <summary>
        /// async void: callers get control back at the first await and do not wait for the dialog
        /// to close.
        /// </summary>
        public async void msg(string s)
        {
            await DisplayAlert("ELVINIA POS", s, "OK");
        }

        /// <summary>
        /// true puts the page in edit mode: Save, Cancel, Add Item, Notes, the barcode entry and
        /// the item panel become usable, and the browse buttons hide. false reverses this. Edit and
        /// Delete also need the matching DB permission.
        /// </summary>
        private void enable(bool en)
        {
            btnNew.IsVisible = btnSearch.IsVisible = btnRefresh.IsVisible = !en;

            btnEdit.IsVisible = DB.canEdit && !en;
            btnDelete.IsVisible = DB.canDelete && !en;
            btnSave.IsVisible = btnCancel.IsVisible = en;

            

            // Upload is offered by hand only when AutoUpload is off. The timer started in the
            // constructor runs either way.
            btnUpload.IsVisible = !Preferences.Get("AutoUpload", true) && !en;
            btnPrint.IsVisible = Preferences.Get("btnPrint", true) && !en;
            btnCashClose.IsVisible = Preferences.Get("btnCashClose", true) && !en;
            btnMenu.IsVisible = Preferences.Get("btnMenu", false) && !en;
            // This copies btnNew's visibility, which was set to !en above, so it must stay after
            // that line.
            btnReceipt.IsVisible = btnSettings.IsVisible = btnNew.IsVisible;
            btnAddItem.IsVisible = cartItems.IsEnabled = btnNotes.IsVisible = en;
            btnAddBarcode.IsEnabled = Barcode.IsEnabled = en;
            pnlItems.IsEnabled = en;
        }

        /// <summary>
        /// Opens EditItem for the tapped row, passing the whole cart and db.
        /// </summary>
        private async void cartItems_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = (Item)e.SelectedItem;
            if (item == null)
                return;
            EditItem p = new EditItem(this);
            p.loadData(Items, item, db);
            await Navigation.PushAsync(p);
            // Clearing the selection lets the same row be tapped again. The event this raises
            // carries a null item, which the early return ignores.
            cartItems.SelectedItem = null;
        }

        /// <summary>
        /// Starts a new invoice and then fills the customer fields. customercat later picks group
        /// prices in getCustPrice.
        /// </summary>
        public void setCustomer(Customer c)
        {
            // newInv calls clear before its first await, so the customer values set below are not
            // wiped by it.
            newInv();
            customer.Text = c.customer;
            customerid.Text = c.customerid;
            customercat.Text = c.custcat.ToString();
        }

        /// <summary>
        /// The ItemsCatalog preference picks the tile-style item page. Otherwise the list page
        /// opens, loaded with 0 and an empty string.
        /// </summary>
        private async void OnAddItemClicked(object sender, EventArgs e)
        {
            if (Preferences.Get("ItemsCatalog", false))
            {
                ItemsButtonsPage p = new ItemsButtonsPage(this, db);
                p.loadData(db);
                await Navigation.PushAsync(p);
            }
            else
            {
                ItemsPage p = new ItemsPage(this);
                p.loadData(db, 0, "");
                await Navigation.PushAsync(p);
            }
        }

        /// <summary>
        /// With SelectCust on, a customer page opens and no invoice is started here. Otherwise a
        /// blank invoice starts at once.
        /// </summary>
        private async void btnNew_Clicked(object sender, EventArgs e)
        {
            if (Preferences.Get("SelectCust", false))
            {
                CustomersPage p = new CustomersPage(this, null, db, true);
                await Navigation.PushAsync(p);
            }
            else
                newInv();
        }

        /// <summary>
        /// The next invoice number follows the highest stored one, so a highest of 41 gives 42.
        /// With nothing stored, the invno preference is used, defaulting to 1. An entry for the new
        /// invoice is also appended to SalesMasters.
        /// </summary>
        private async void newInv()
        {
            clear();
            List<SalesMaster> s = await db.GetMaxSalesMasterAsync();
            if (s.Count > 0)
                InvNo.Text = (s[0].InvNo + 1).ToString();
            else
                InvNo.Text = Preferences.Get("invno", "1");
            int qno = 1;
            if (s.Count > 0)
                qno = s[0].QueNo + 1;
            else qno = 1;
            // The queue number wraps after 100: a last value of 100 gives 101, which resets to 1.
            if (qno > 100) qno = 1;
            queno.Text = qno.ToString();
            enable(true);
            // Pay type 2 is used when PayCredit is on, and 1 otherwise.
            pay.Text = Preferences.Get("PayCredit", false) ? "2" : "1";
            SalesMasters.Add(new SalesMaster()
            {
                InvNo = parse(InvNo.Text),
                date = DateTime.Now,
                pay = parse(pay.Text),
            });
        }

        /// <summary>
        /// Resets the cart and header fields to their defaults. queno is not touched, and the mode
        /// is left as it is, so callers call enable themselves.
        /// </summary>
        private void clear()
        {
            Items.Clear();
            InvNo.Text = "0";
            total.Text = "0.00";
            date.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
            customer.Text = "";
            customerid.Text = "";
            customercat.Text = "0";
            pay.Text = "1";
            discount.Text = "0";
            disper.Text = "0";
            notes.Text = "";
        }



        private async void btnSearch_Clicked(object sender, EventArgs e)
        {
            SearchPage p = new SearchPage(this);
            await Navigation.PushAsync(p);
        }

        /// <summary>
        /// Fills the form from a stored master and rebuilds the cart from its detail rows. The
        /// stored total is shown as it is rather than recomputed. The cart rows appear only after
        /// the awaited detail query finishes.
        /// </summary>
        public async void loadRec(SalesMaster sm)
        {
            Items.Clear();
            total.Text = sm.total.ToString("N2");
            InvNo.Text = sm.InvNo.ToString();
            queno.Text = sm.QueNo.ToString();
            customer.Text = sm.customer;
            customerid.Text = sm.customerid;
            customercat.Text = sm.customercat.ToString();
            discount.Text = sm.discount.ToString();
            notes.Text = sm.notes;
            // Shown in the same form that clear() writes, so a later save keeps the invoice's time.
            date.Text = sm.date.ToString("yyyy-MM-dd HH:mm");
            pay.Text = sm.pay.ToString();
            disper.Text = sm.disper.ToString();
            // Details are fetched by the invoice number, the same key that deleteRecord and
            // btnSave_Clicked use.
            List<SalesDetail> sd = await db.GetSalesDetailAsync(sm.InvNo);
            for (var i = 0; i < sd.Count; i++)
            {
                Items.Add(new Item()
                {
                    Name = sd[i].Name,
                    ItemID = sd[i].ItemID,
                    Qty = sd[i].Qty,
                    Bonus = sd[i].Bonus,
                    Price = sd[i].Price,
                    UnitID = sd[i].UnitID,
                    Note = sd[i].Note
                });
            }
        }

        /// <summary>
        /// A No in the confirmation dialog leaves everything as it is. After deleting, the form is
        /// cleared, and with it InvNo goes back to 0.
        /// </summary>
        private async void btnDelete_Clicked(object sender, EventArgs e)
        {

            if (!await DisplayAlert("ELVINIA POS", "هل انت متاكد", "Yes", "No"))
                return;

            await deleteRecord();
            await DisplayAlert("ELVINIA POS", "تم الحذف", "OK");
            clear();
        }
        /// <summary>
        /// Deletes the master by passing a SalesMaster holding only InvNo, then fetches the detail
        /// rows under that number and deletes them one at a time.
        /// </summary>
        private async Task deleteRecord()
        {
            int invno = parse(InvNo.Text);
            await db.DeleteSalesMasterAsync(new SalesMaster() { InvNo = invno });

            List<SalesDetail> sd = await db.GetSalesDetailAsync(invno);
            for (var i = 0; i < sd.Count; i++)
            {
                await db.DeleteSalesDetailAsync(sd[i]);
            }
        }


        /// <summary>
        /// DataTable.ReadXml fills the table from the XML text. For a standalone DataTable, the XML
        /// must carry its schema, or ReadXml throws.
        /// </summary>
        private DataTable ConvertXmlToDataTable(string xmlData)
        {
            DataTable dataTable = new DataTable();
            using (StringReader stringReader = new StringReader(xmlData))
            {
                dataTable.ReadXml(stringReader);
            }

            return dataTable;
        }

        

        /// <summary>
        /// InvNo 0, the value clear writes, means no invoice is loaded, so there is nothing to
        /// edit.
        /// </summary>
        private void btnEdit_Clicked(object sender, EventArgs e)
        {
            if (parse(InvNo.Text) == 0)
                return;

            enable(true);
            
        }

        private void btnCancel_Clicked(object sender, EventArgs e)
        {
            clear();
            enable(false);
        }


        private async void btnCustomers_Clicked(object sender, EventArgs e)
        {
            var pg = new CustomersPage(this, null, db, false);
            pg.loadData(db, "", 0);
            await Navigation.PushAsync(pg);


        }

        /// <summary>
        /// The print page is given the number now in InvNo and loads the invoice from db itself.
        /// </summary>
        private async void btnPrint_Clicked(object sender, EventArgs e)
        {
            var pg = new PrintPage();
            pg.loadData(db, parse(InvNo.Text));
            await Navigation.PushAsync(pg);

        }
        private async void btnLogout_Clicked(object sender, EventArgs e)
        {


        }

        /// <summary>
        /// Runs only when the device reports internet access, and sends just the first unposted
        /// invoice per call, so the minute timer works through a backlog one invoice per tick.
        /// </summary>
        private async void btnUpload_Clicked(object sender, EventArgs e)
        {
            if (Connectivity.Current.NetworkAccess == NetworkAccess.Internet)
            {
                List<SalesMaster> smopen = await db.GetSalesMasterUnpostedAsync();
                if (smopen.Count <= 0) return;


                // Master and details are read again from the database by number, so the upload
                // sends the stored rows and not the form. sm[0] assumes the master is still
                // stored.
                List<SalesMaster> sm = await db.GetSalesMasterAsync(smopen[0].InvNo);
                List<SalesDetail> sd = await db.GetSalesDetailAsync(smopen[0].InvNo);
                var ret = await db.uploadData(this, DB.acc, DB.user, DB.pass, sm[0], sd);
                // The flag is set on the loaded row, but it is written back only when uploadData
                // reports success.
                sm[0].closed = true;
                if (ret)
                {
                    await db.UpdateSalesMasterAsync(sm[0]);
                    label.Text = "Uploaded : " + sm[0].InvNo.ToString();
                }
            }
            else
            {
                label.Text = "No Internet";
            }




        }

        /// <summary>
        /// Hands a copy of the current header fields to EditInvoice. updateInvoice is the public
        /// method that writes such a SalesMaster back into the form.
        /// </summary>
        private void btnNotes_Clicked(object sender, EventArgs e)
        {
            EditInvoice p = new EditInvoice(this, db);
            p.loadData(new SalesMaster()
            {
                InvNo = parse(InvNo.Text),
                notes = notes.Text,
                discount = DB.parse(discount.Text),
                disper = DB.parse(disper.Text),
                pay = parse(pay.Text),
                customer = customer.Text,
                customerid = customerid.Text,
                customercat = DB.parseInt(customercat.Text),
                date = DateTime.Parse(date.Text),
            });
            Navigation.PushAsync(p);
        }

        /// <summary>
        /// Writes the header fields back and recomputes the total, because discount and disper feed
        /// calcTotals. date is not written back.
        /// </summary>
        public void updateInvoice(SalesMaster sm)
        {
            InvNo.Text = sm.InvNo.ToString();
            notes.Text = sm.notes;
            discount.Text = sm.discount.ToString();
            pay.Text = sm.pay.ToString();
            customerid.Text = sm.customerid;
            customer.Text = sm.customer;
            customercat.Text = sm.customercat.ToString();
            disper.Text = sm.disper.ToString();
            calcTotals();
            // A nonzero customer group clears the tiles, whose names and prices came from
            // getCustPrice under the previous group. They return when a category is shown again.
            if (sm.customercat != 0)
                CatItems.Clear();
        }

        private void MenuItem_Clicked(object sender, EventArgs e)
        {

        }

        private async void btnCashClose_Clicked(object sender, EventArgs e)
        {
            var pg = new CashClose(this);
            pg.loadData(db);
            await Navigation.PushAsync(pg);
        }

        private async void btnRefresh_Clicked(object sender, EventArgs e)
        {
            RefreshPage p = new RefreshPage(db,this);
            await Navigation.PushAsync(p);
            // PushAsync completes once the page is shown, so this reload runs as the refresh page
            // opens. ContentPage_NavigatedTo reloads again when this page comes back into view.
            loadData();

        }

        /// <summary>
        /// Applies the display preferences, then offers an item download if the local item table is
        /// empty.
        /// </summary>
        private void ContentPage_Loaded(object sender, EventArgs e)
        {
            loadSettings();
            checkItems();
        }

        /// <summary>
        /// ShowCats chooses the layout. With categories shown, column 0 takes the remaining space
        /// and column 1 is fixed at 200. Without them, column 0 sizes to its content and column 1
        /// takes the rest.
        /// </summary>
        private async void loadSettings()
        {
            label.IsVisible = info.IsVisible = Preferences.Get("ShowTitle", false);
            info.Text = DB.acc + " - " + DB.user + " - " + DB.branch;

            btnAddBarcode.IsVisible = Barcode.IsVisible = Preferences.Get("ShowBarcode", false);
            cartInvoice.IsVisible = Preferences.Get("ShowMaster", true);
            if (Preferences.Get("ShowCats", true))
            {
                pnlCategories.IsVisible = scrollItems.IsVisible = true;
                grid.ColumnDefinitions[0].Width = GridLength.Star;
                grid.ColumnDefinitions[1].Width = 200;
            }
            else
            {
                pnlCategories.IsVisible = scrollItems.IsVisible = false;
                grid.ColumnDefinitions[0].Width = GridLength.Auto;
                grid.ColumnDefinitions[1].Width = GridLength.Star;
            }
        }

        /// <summary>
        /// An empty local item table brings up a Yes/No prompt, and Yes opens the refresh page
        /// through btnRefresh_Clicked.
        /// </summary>
        private async void checkItems()
        {
            List<Item> items = await db.GetItemsAsync();
            if (items.Count <= 0)
            {
                if (await DisplayAlert("ELVINIA POS", "هل تريد تحميل الاصناف من برنامج المحاسبة؟", "Yes", "No"))
                    btnRefresh_Clicked(null, null);
            }
        }
        /// <summary>
        /// Rebuilds Categories from the database as new Category objects, then shows the first
        /// category's items. Nothing is shown when there are no categories.
        /// </summary>
        private async void loadData()
        {
            
            Categories.Clear();
            List<Category> a = await db.GetCategoriesAsync(true);
            for (var i = 0; i < a.Count; i++)
            {
                Categories.Add(new Category() { ID = a[i].ID, Name = a[i].Name });
            }
            if (a.Count > 0)
                showItems(a[0].ID);
        }



        /// <summary>
        /// CommandParameter holds the ItemID bound in CreateItemTemplate. Each entry in items with
        /// that ID adds one unit at the customer's group price.
        /// </summary>
        private void btnItem_Clicked(object sender, EventArgs e)
        {
            var button = sender as Button;
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].ItemID == parse(button.CommandParameter.ToString()))
                {
                    // The cart row gets the group price; the cached item keeps its own price for
                    // the next invoice, whose customer may be in another group.
                    addItem(new Item() { Name = items[i].Name, ItemID = items[i].ItemID, UnitID = items[i].UnitID, Qty = 1, Price = getCustPrice(items[i].ItemID, items[i].Price) });
                }
            }

        }

        private void btnCategory_Clicked(object sender, EventArgs e)
        {
            // Removes the panel's child views before the chosen category's tiles are loaded.
            pnlItems.Clear();
            var btn = sender as Button;
            showItems(parse(btn.CommandParameter.ToString()));
        }

        /// <summary>
        /// Reloads the group prices, then builds one tile per item of the category that is not
        /// suspended. The tile's name carries its price, and its image path points under the app
        /// data directory.
        /// </summary>
        private async void showItems(int id)
        {
            
            prices = await db.GetItemPricesAsync();
            // Tile size grows with the setting: ItemsSize 0 gives 80×80, and 1 gives 160×160.
            int size = Preferences.Get("ItemsSize", 0) + 1;
            items = await db.GetItemsAsync(id, "");
            // Cleared after the fetch, so of two quick category taps only the last one's tiles stay.
            CatItems.Clear();
            for (var i = 0; i < items.Count; i++)
            {
                
                if (!items[i].Suspend)
                {
                    double price = getCustPrice(items[i].ItemID, items[i].Price);
                    CatItems.Add(new Item()
                    {
                        ItemID = items[i].ItemID,
                        Name = items[i].Name + " - " + price.ToString(),
                        Price = price,
                        Width = 80 * size,
                        Height = 80 * size,
                        Image = Path.Combine(FileSystem.AppDataDirectory, items[i].Image)
                    });
                }
            }
        }

        /// <summary>
        /// The first price row matching both the item and the customer group in customercat wins.
        /// Otherwise defprice is returned. Example: customercat 2 and a row with ITE_NO 15, CAT_NO
        /// 2 and CAT_SPRICE 9.5 price item 15 at 9.5. Group 0 with no group-0 row keeps the item's
        /// own price.
        /// </summary>
        private double getCustPrice(int item, double defprice)
        {
            int cat = DB.parseInt(customercat.Text);
            for (int i = 0; i < prices.Count; i++)
            {
                if (prices[i].ITE_NO == item && prices[i].CAT_NO == cat)
                    return prices[i].CAT_SPRICE;
            }
            return defprice;
        }

        private void btnImage_Clicked(object sender, EventArgs e)
        {
            var button = sender as ImageButton;
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].ItemID == parse(button.CommandParameter.ToString()))
                {
                    // The cart row gets the group price; the cached item keeps its own price for
                    // the next invoice, whose customer may be in another group.
                    addItem(new Item() { Name = items[i].Name, ItemID = items[i].ItemID, UnitID = items[i].UnitID, Qty = 1, Price = getCustPrice(items[i].ItemID, items[i].Price) });
                }
            }

        }

        /// <summary>
        /// Every item whose Barcode equals id is added, each with Qty set to 1 on the fetched
        /// object before it is copied into the cart.
        /// </summary>
        public async void addItembyID(string id)
        {
            List<Item> items = await db.GetItemsAsync();
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].Barcode.Equals(id))
                {
                    items[i].Qty = 1;
                    addItem(items[i]);
                }
            }
        }

        /// <summary>
        /// Only the first item the barcode query returns is added. An unknown code is reported on
        /// the label.
        /// </summary>
        private async void Barcode_Completed(object sender, EventArgs e)
        {
            if (Barcode.Text == null) return;
            if (!Barcode.Text.Equals(""))
            {
                List<Item> items = await db.GetItemsAsync(Barcode.Text);
                if (items.Count <= 0)
                {
                    label.Text = "Barcode not found " + Barcode.Text;
                }
                else
                {
                    items[0].Qty = 1;
                    addItem(items[0]);

                }
                // The entry is emptied whether or not the code was found, ready for the next scan.
                Barcode.Text = string.Empty;

            }
        }

        private async void btnSettings_Clicked(object sender, EventArgs e)
        {
            SettingsPage p = new SettingsPage(db);
            await Navigation.PushAsync(p);
        }

        private async void btnReceipt_Clicked(object sender, EventArgs e)
        {
            Accounting p = new Accounting();
            await Navigation.PushAsync(p);
        }

        /// <summary>
        /// Selecting the invoice header opens the same notes and discount editor as the Notes
        /// button.
        /// </summary>
        private void cartInvoice_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            btnNotes_Clicked(null, null);
        }

        private void btnAddBarcode_Clicked(object sender, EventArgs e)
        {
            Barcode.Focus();
        }

        private void btnMenu_Clicked(object sender, EventArgs e)
        {
            DefinePage p = new DefinePage(this, db);
            Navigation.PushAsync(p);
        }

        /// <summary>
        /// Runs each time this page is shown again, for example after returning from the refresh
        /// page, so the categories reflect any newly downloaded data.
        /// </summary>
        private void ContentPage_NavigatedTo(object sender, NavigatedToEventArgs e)
        {
            loadData();
        }

        /// <summary>
        /// Each category button shows Name and carries ID as its CommandParameter, which
        /// btnCategory_Clicked parses to pick the items to show.
        /// </summary>
        private DataTemplate CreateCategoryTemplate()
        {
            return new DataTemplate(() =>
            {
                Button button = new Button
                {
                    BorderWidth = 1,
                    BorderColor = Colors.Black,
                    BackgroundColor = Colors.SteelBlue
                };
                button.SetBinding(Button.TextProperty, "Name");
                button.SetBinding(Button.CommandParameterProperty, "ID");
                button.SetBinding(ToolTipProperties.TextProperty, "ID");
                button.Clicked += btnCategory_Clicked;
                return button;
            });
        }

        /// <summary>
        /// Each tile has an image button and a text button. Both carry ItemID as CommandParameter
        /// and size themselves from the Width and Height that showItems sets.
        /// </summary>
        private DataTemplate CreateItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new VerticalStackLayout
                {
                    BackgroundColor = Colors.AliceBlue
                };

                var imageButton = new ImageButton();
                imageButton.SetBinding(ImageButton.SourceProperty, "Image");
                // No Command is bound, so this only carries ItemID for btnImage_Clicked to read from
                // the sender.
                imageButton.SetBinding(ImageButton.CommandParameterProperty, "ItemID");
                imageButton.BorderWidth = 1;
                imageButton.SetBinding(VisualElement.HeightRequestProperty, "Height");
                imageButton.SetBinding(VisualElement.WidthRequestProperty, "Width");
                imageButton.Clicked += btnImage_Clicked;
                layout.Children.Add(imageButton);

                var itemButton = new Button();
                itemButton.SetBinding(VisualElement.WidthRequestProperty, "Width");
                itemButton.BorderWidth = 1;
                itemButton.BorderColor = Colors.SteelBlue;
                itemButton.FontSize = 10;
                itemButton.Padding = new Thickness(2);
                itemButton.LineBreakMode = LineBreakMode.WordWrap;
                itemButton.BackgroundColor = Colors.Firebrick;
                itemButton.SetBinding(Button.TextProperty, "Name");
                itemButton.SetBinding(Button.CommandParameterProperty, "ItemID");
                itemButton.Clicked += btnItem_Clicked;
                layout.Children.Add(itemButton);

                return layout;
            });
        }

        /// <summary>
        /// Builds a ViewCell per cart row, showing the name with price and quantity beneath it. It
        /// uses no page state, so it can be static.
        /// </summary>
        private static DataTemplate CreateCartItemTemplate()
        {
            return new DataTemplate(() =>
            {
                // Hidden, so ItemID is bound in the cell but not shown.
                var idLabel = new Label { IsVisible = false };
                idLabel.SetBinding(Label.TextProperty, "ItemID");

                var nameLabel = new Label();
                nameLabel.SetBinding(Label.TextProperty, "Name");

                var priceLabel = new Label();
                priceLabel.SetBinding(Label.TextProperty, new Binding("Price", stringFormat: "السعر: {0}"));

                var qtyLabel = new Label();
                qtyLabel.SetBinding(Label.TextProperty, new Binding("Qty", stringFormat: "الكمية: {0}"));

                var details = new HorizontalStackLayout { Spacing = 20 };
                details.Children.Add(priceLabel);
                details.Children.Add(qtyLabel);

                var stack = new StackLayout();
                stack.Children.Add(idLabel);
                stack.Children.Add(nameLabel);
                stack.Children.Add(details);

                return new ViewCell { View = stack };
            });
        }
    }
}
