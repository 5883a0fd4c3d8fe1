using System.Collections.Generic;
using SQLite;
using System;
using ServiceReference1;
using Microsoft.Maui.Storage;
using System.Security.Cryptography;

namespace RalteBex
{
    /// <summary>
    /// Local SQLite store for the app's sales, catalog, users and settings, plus the calls that
    /// copy catalog data down from the SOAP web service and send invoices up to it. Every instance
    /// method opens the connection lazily through Init, so a new DB needs no setup before use. The
    /// static fields hold the signed-in account and permissions, which all instances share.
    /// </summary>
    public class DB
    {
        /// <summary>
        /// Stays null until the first Init call; after that, each method on this instance reuses
        /// the same connection.
        /// </summary>
        private SQLiteAsyncConnection Database;

        /// <summary>
        /// Account, user name and password sent with every web service call in GetData. They must
        /// be set before a refresh, or the service receives nulls.
        /// </summary>
        public static string? acc = null;
        /// <summary>
        /// These permission flags start true. GetData overwrites them for the user whose ID equals
        /// userno and also saves them to Preferences.
        /// </summary>
        public static bool canEdit = true;
        public static bool canDelete = true;
        public static bool ChangePrice = true;
        public static string? user = null;
        public static string? pass = null;
        public static string? branch = null;
        /// <summary>
        /// GetData compares this with each downloaded user's ID to pick whose permissions go into
        /// the static flags.
        /// </summary>
        public static int userno;

        /// <summary>
        /// Returns 0 for null, empty or non-numeric text instead of throwing, so "12" gives 12 and
        /// "abc" gives 0. A genuine "0" can't be told apart from a failed parse.
        /// </summary>
        public static int parseInt(string s)
        {
            int i = 0;
            int.TryParse(s, out i);
            return i;
        }

        /// <summary>
        /// Falls back to 0 like parseInt. double.TryParse reads the text with the current culture's
        /// number format, so "1.5" can give a different result on a device that uses a comma as the
        /// decimal separator.
        /// </summary>
        public static double parse(string s)
        {
            double i = 0;
            double.TryParse(s, out i);
            return i;
        }

        /// <summary>
        /// A password as the local users table keeps it: "pbkdf2$", a random salt and the salted
        /// PBKDF2-SHA256 hash, both in base64, so the database file never holds the password itself.
        /// </summary>
        public static string hashPassword(string password, string salt = null)
        {
            // A null password yields null, and GetData would then store that null as the user's
            // Password.
            if (password == null)
                return null;
            // With no salt, a fresh random 16-byte salt is drawn, so hashing the same password
            // twice gives different strings. With a salt, as checkPassword passes, the base64 text
            // is decoded and the result is reproducible.
            byte[] s = salt == null ? RandomNumberGenerator.GetBytes(16) : Convert.FromBase64String(salt);
            // Uses 100000 iterations of SHA-256 and produces a 32-byte key. Changing either number
            // makes every stored hash stop matching.
            byte[] h = Rfc2898DeriveBytes.Pbkdf2(password, s, 100000, HashAlgorithmName.SHA256, 32);
            return "pbkdf2$" + Convert.ToBase64String(s) + "$" + Convert.ToBase64String(h);
        }

        /// <summary>
        /// A hashed password is checked by hashing the typed one with its salt; a user fetched from the
        /// web service, or a row stored before passwords were hashed, by its text.
        /// </summary>
        public static bool checkPassword(string stored, string password)
        {
            // Any stored value without the prefix is compared exactly and case-sensitively with
            // the typed text.
            if (!stored.StartsWith("pbkdf2$"))
                return stored.Equals(password);
            // Base64 never contains '$', so "pbkdf2$SALT$HASH".Split('$')[1] is SALT. Rehashing
            // the typed password with that salt rebuilds the whole string, which equals the stored
            // one only when the password matches.
            return stored.Equals(hashPassword(password, stored.Split('$')[1]));
        }

        public DB()
        {
        }

        /// <summary>
        /// Opens the connection and makes sure every table exists. CreateTableAsync creates a
        /// missing table and adds columns for new properties to an existing one, so model changes
        /// reach older database files. The null check makes every later call return at once.
        /// </summary>
        private async Task Init()
        {
            if (Database != null)
                return;

            // Path and flags come from Constants; the file is created under the app data directory
            // on first use.
            Database = new SQLiteAsyncConnection(Constants.DatabasePath, Constants.Flags);

            await Database.CreateTableAsync<SalesDetail>();
            await Database.CreateTableAsync<SalesMaster>();
            await Database.CreateTableAsync<Item>();
            await Database.CreateTableAsync<Category>();
            await Database.CreateTableAsync<Unit>();
            await Database.CreateTableAsync<User>();
            await Database.CreateTableAsync<Customer>();
            await Database.CreateTableAsync<Lookups>();
            await Database.CreateTableAsync<Parameter>();
            await Database.CreateTableAsync<ItemPrices>();
            await Database.CreateTableAsync<Branches>();
        }

        /// <summary>
        /// Returns all detail lines of one invoice, matched by InvNo, or an empty list when the
        /// invoice has none.
        /// </summary>
        public async Task<List<SalesDetail>> GetSalesDetailAsync(int id)
        {
            await Init();
            return await Database.Table<SalesDetail>().Where(i => i.InvNo == id).ToListAsync();
        }

        public async Task<List<SalesMaster>> GetSalesMasterAsync(int id)
        {
            await Init();
            // An id of 0 makes the second condition true for every row, so 0 returns all invoices.
            // DeleteAllSalesMasterAsync relies on this.
            return await Database.Table<SalesMaster>().Where(i => i.InvNo == id || id == 0).ToListAsync();
        }

        public async Task<List<SalesMaster>> GetSalesMasterAsync(string name)
        {
            await Init();
            // Matches a substring of the customer name; an empty name returns every invoice.
            // sqlite-net turns the lambda into SQL, so the match runs in the database.
            return await Database.Table<SalesMaster>().Where(i => i.customer.Contains(name) || name.Equals("")).ToListAsync();
        }

        public async Task<List<SalesMaster>> GetSalesMasterAsync(bool audit)
        {
            await Init();
            // Splits invoices by their audit flag; no argument value returns both groups.
            return await Database.Table<SalesMaster>().Where(i => i.audit == audit).ToListAsync();
        }

        public async Task<List<SalesMaster>> GetSalesMasterUnpostedAsync()
        {
            await Init();
            return await Database.Table<SalesMaster>().Where(i => i.closed == false).ToListAsync();
        }

        public async Task<List<SalesMaster>> GetMaxSalesMasterAsync()
        {
            await Init();
            // Returns all invoices with the highest InvNo first, so element 0 holds the largest
            // invoice number. The list is empty on a new database, so callers must check Count
            // before indexing.
            return await Database.Table<SalesMaster>().OrderByDescending(p => p.InvNo).ToListAsync();
        }

        public async Task<SalesDetail> GetItemAsync(int id)
        {
            await Init();
            // Looks up a single detail line by its own auto-assigned ID, not by invoice. Returns
            // null when no row matches.
            return await Database.Table<SalesDetail>().Where(i => i.ID == id).FirstOrDefaultAsync();
        }

        public async Task<List<ItemPrices>> GetItemPricesAsync(int id, int cat)
        {
            await Init();
            // Returns the price rows for one item in one price category, and both keys must match.
            // For example, (15, 2) returns rows with ITE_NO 15 and CAT_NO 2.
            return await Database.Table<ItemPrices>().Where(i => i.ITE_NO == id && i.CAT_NO == cat).ToListAsync();
        }

        public async Task<List<ItemPrices>> GetItemPricesAsync()
        {
            await Init();
            return await Database.Table<ItemPrices>().ToListAsync();
        }

        public async Task<int> SaveSalesDetailAsync(SalesDetail sd)
        {
            await Init();
            // SalesDetail.ID is auto-increment, so the insert assigns a new ID and sqlite-net
            // writes it back into sd. The returned int is the row count, not the ID.
            return await Database.InsertAsync(sd);
        }

        public async Task<int> SaveSalesMasterAsync(SalesMaster sm)
        {
            await Init();
            // InvNo is the primary key without auto-increment, so the caller supplies it.
            // Inserting a number that already exists throws a constraint error.
            return await Database.InsertAsync(sm);
        }

        public async Task<int> SaveTransMasterAsync(TransMaster sm)
        {
            await Init();
            return await Database.InsertAsync(sm);
        }

        public async Task<int> UpdateSalesMasterAsync(SalesMaster sm)
        {
            await Init();
            // Matches the row by InvNo and returns 0 when no invoice has that number, leaving the
            // table unchanged.
            return await Database.UpdateAsync(sm);
        }

        public async Task<int> DeleteSalesMasterAsync(SalesMaster item)
        {
            await Init();
            // Deletes by primary key, so only the InvNo of item needs to be right.
            return await Database.DeleteAsync(item);
        }

        /// <summary>
        /// Loads every invoice header through GetSalesMasterAsync(0) and deletes them one statement
        /// at a time. Detail lines stay in place and need DeleteAllSalesDetailAsync.
        /// </summary>
        public async Task DeleteAllSalesMasterAsync(DB db)
        {
            List<SalesMaster> item = await db.GetSalesMasterAsync(0);
            for (int i = 0; i < item.Count; i++)
                await db.DeleteSalesMasterAsync(item[i]);
        }

        public async Task DeleteAllSalesDetailAsync(DB db)
        {
            await Init();
            // Reads the table directly because no getter here returns every detail line.
            List<SalesDetail> item = await Database.Table<SalesDetail>().ToListAsync();
            for (int i = 0; i < item.Count; i++)
                await db.DeleteSalesDetailAsync(item[i]);
        }

        public async Task<int> DeleteSalesDetailAsync(SalesDetail item)
        {
            await Init();
            return await Database.DeleteAsync(item);
        }

        public async Task<int> DeleteAllItemPricesAsync()
        {
            await Init();
            // Clears the table in one statement. ItemPrices has no primary key, and sqlite-net's
            // per-object DeleteAsync needs one, so this table can only be cleared as a whole.
            return await Database.DeleteAllAsync<ItemPrices>();
        }

        public async Task<int> DeleteItemAsync(Item item)
        {
            await Init();
            return await Database.DeleteAsync(item);
        }

        public async Task<int> DeleteCatAsync(Category item)
        {
            await Init();
            return await Database.DeleteAsync(item);
        }

        public async Task<int> DeleteUnitAsync(Unit item)
        {
            await Init();
            return await Database.DeleteAsync(item);
        }

        public async Task<int> DeleteParameterAsync(Parameter item)
        {
            await Init();
            return await Database.DeleteAsync(item);
        }

        public async Task<int> DeleteUserAsync(User item)
        {
            await Init();
            return await Database.DeleteAsync(item);
        }

        public async Task<int> DeleteCustomerAsync(Customer item)
        {
            await Init();
            return await Database.DeleteAsync(item);
        }

        public async Task<int> DeleteLookupAsync(Lookups item)
        {
            await Init();
            return await Database.DeleteAsync(item);
        }

        public async Task<int> DeleteBranchesAsync(Branches item)
        {
            await Init();
            return await Database.DeleteAsync(item);
        }

        /// <summary>
        /// The DeleteAll helpers all follow this pattern: fetch every row through the matching
        /// getter with its match-all argument, then delete the rows one by one. They call through
        /// the db argument rather than this instance.
        /// </summary>
        public async Task DeleteAllItemAsync(DB db)
        {
            List<Item> item = await db.GetItemsAsync();
            for (int i = 0; i < item.Count; i++)
                await db.DeleteItemAsync(item[i]);
        }

        public async Task DeleteAllCatsAsync(DB db)
        {
            List<Category> item = await db.GetCategoriesAsync();
            for (int i = 0; i < item.Count; i++)
                await db.DeleteCatAsync(item[i]);
        }

        public async Task DeleteAllUnitsAsync(DB db)
        {
            // An id of 0 is the match-all value for GetUnitAsync.
            List<Unit> item = await db.GetUnitAsync(0);
            for (int i = 0; i < item.Count; i++)
                await db.DeleteUnitAsync(item[i]);
        }

        public async Task DeleteAllParametersAsync(DB db)
        {
            // An empty id makes GetParameterAsync return every parameter.
            List<Parameter> item = await db.GetParameterAsync("");
            for (int i = 0; i < item.Count; i++)
                await db.DeleteParameterAsync(item[i]);
        }

        public async Task DeleteAllUsersAsync(DB db)
        {
            List<User> item = await db.GetUsersAsync();
            for (int i = 0; i < item.Count; i++)
                await db.DeleteUserAsync(item[i]);
        }

        public async Task DeleteAllCustomersAsync(DB db)
        {
            // City 0 selects the text-search branch, and an empty text matches every customer.
            List<Customer> item = await db.GetCustomersAsync("", 0);
            for (int i = 0; i < item.Count; i++)
                await db.DeleteCustomerAsync(item[i]);
        }

        public async Task DeleteAllLookupsAsync(DB db)
        {
            List<Lookups> item = await db.GetLookupsAsync(0);
            for (int i = 0; i < item.Count; i++)
                await db.DeleteLookupAsync(item[i]);
        }

        public async Task DeleteAllBranchesAsync(DB db)
        {
            // GetData does not refresh branches, so this helper is not part of that sequence.
            List<Branches> item = await db.GetBranchesAsync(0);
            for (int i = 0; i < item.Count; i++)
                await db.DeleteBranchesAsync(item[i]);
        }

        /// <summary>
        /// ItemID is the primary key, so adding an item whose ID already exists throws.
        /// </summary>
        public async Task<int> AddItemAsync(Item item)
        {
            await Init();
            return await Database.InsertAsync(item);
        }

        public async Task<int> UpdateItemAsync(Item item)
        {
            await Init();
            return await Database.UpdateAsync(item);
        }

        public async Task<int> AddCategoryAsync(Category item)
        {
            await Init();
            return await Database.InsertAsync(item);
        }

        public async Task<int> AddUnitAsync(Unit item)
        {
            await Init();
            return await Database.InsertAsync(item);
        }

        public async Task<int> AddUserAsync(User item)
        {
            await Init();
            return await Database.InsertAsync(item);
        }

        public async Task<int> AddParameterAsync(Parameter item)
        {
            await Init();
            return await Database.InsertAsync(item);
        }

        public async Task<int> AddCustomerAsync(Customer item)
        {
            await Init();
            return await Database.InsertAsync(item);
        }

        public async Task<int> AddLookupAsync(Lookups item)
        {
            await Init();
            return await Database.InsertAsync(item);
        }

        public async Task<int> AddBranchesAsync(Branches item)
        {
            await Init();
            return await Database.InsertAsync(item);
        }

        /// <summary>
        /// ItemPrices has no primary key, so duplicates are accepted and each insert adds a row.
        /// </summary>
        public async Task<int> AddItemPricesAsync(ItemPrices item)
        {
            await Init();
            return await Database.InsertAsync(item);
        }

        public async Task<List<Item>> GetItemsAsync()
        {
            await Init();
            return await Database.Table<Item>().ToListAsync();
        }

        public async Task<List<Item>> GetItemsAsync(int cat, string txt)
        {
            await Init();
            // A cat of 0 means any category, and an empty txt means any name. For example, (3,
            // "tea") returns items of category 3 whose name contains "tea", while (0, "") returns
            // the whole catalog.
            return await Database.Table<Item>().Where(i => (i.CategoryID == cat || cat == 0) && (i.Name.Contains(txt) || txt.Equals(""))).ToListAsync();
        }

        public async Task<List<Item>> GetItemsAsync(string txt)
        {
            await Init();
            // Matches the barcode exactly, so a scanned code must equal the stored text. Returns
            // an empty list when nothing matches.
            return await Database.Table<Item>().Where(i => i.Barcode.Equals(txt)).ToListAsync();
        }

        public async Task<List<Category>> GetCategoriesAsync()
        {
            await Init();
            return await Database.Table<Category>().ToListAsync();
        }

        public async Task<List<Category>> GetCategoriesAsync(bool pos)
        {
            await Init();
            // Returns only the categories whose showpos flag is set.
            return await Database.Table<Category>().Where(i => i.showpos).ToListAsync();
        }

        public async Task<List<Category>> GetCategoriesAsync(int id)
        {
            await Init();
            return await Database.Table<Category>().Where(i => i.ID == id).ToListAsync();
        }

        public async Task<List<Customer>> GetCustomersAsync(string txt, int city)
        {
            await Init();
            // With city 0, the text is matched against a substring of the name or the exact
            // customer id, and an empty text returns everyone. Any other city filters by city
            // alone and ignores the text.
            if (city == 0)
                return await Database.Table<Customer>().Where(i => i.customer.Contains(txt) || txt.Equals("") || i.customerid.Equals(txt)).ToListAsync();
            return await Database.Table<Customer>().Where(i => i.city == city).ToListAsync();
        }

        public async Task<List<Lookups>> GetLookupsAsync(int cat)
        {
            await Init();
            // cat groups the lookup values; 0 returns every lookup.
            return await Database.Table<Lookups>().Where(i => i.cat == cat || cat == 0).ToListAsync();
        }

        public async Task<List<Branches>> GetBranchesAsync(int id)
        {
            await Init();
            return await Database.Table<Branches>().Where(i => i.ID == id || id == 0).ToListAsync();
        }

        public async Task<List<Unit>> GetUnitAsync(int id)
        {
            await Init();
            return await Database.Table<Unit>().Where(i => i.ID == id || id == 0).ToListAsync();
        }

        public async Task<User> GetUserAsync(int id)
        {
            await Init();
            // FirstAsync throws when no row matches instead of returning null. An id of 0 returns
            // the first user in table order.
            return await Database.Table<User>().Where(i => i.ID == id || id == 0).FirstAsync();
        }

        public async Task<List<Parameter>> GetParameterAsync(string id)
        {
            await Init();
            // An empty id returns every parameter. Any other id is an exact key match, which gives
            // at most one row because ID is the primary key.
            return await Database.Table<Parameter>().Where(i => i.ID.Equals(id) || id.Equals("")).ToListAsync();
        }

        public async Task<List<User>> GetUsersAsync()
        {
            await Init();
            return await Database.Table<User>().ToListAsync();
        }

        /// <summary>
        /// Returns the value of setting s, or "" when no parameter has that ID. With s set to "",
        /// the first parameter's value comes back.
        /// </summary>
        public async Task<string> getSettings(DB db, string s)
        {
            List<Parameter> Pm = await db.GetParameterAsync(s);
            if (Pm.Count > 0)
                return Pm[0].Val;
            return "";
        }

        /// <summary>
        /// Copies one local invoice and its lines into the service's own SalesMaster and
        /// SalesDetail types and uploads them with the given credentials. QueNo, customercat,
        /// closed and audit are not sent, nor are the lines' Name and ID. The result is the
        /// service's answer, and the local rows are not changed here.
        /// </summary>
        public async Task<bool> uploadData(MainPage m, string account, string userName, string password, SalesMaster sm, List<SalesDetail> sd)
        {
            await Init();
            try
            {
                WebServiceSoapClient client = new(WebServiceSoapClient.EndpointConfiguration.WebServiceSoap);
                ServiceReference1.SalesMaster sm1 = new();
                sm1.total = sm.total;
                sm1.date = sm.date;
                sm1.customerid = sm.customerid;
                sm1.branch = sm.branch;
                sm1.customer = sm.customer;
                sm1.InvNo = sm.InvNo;
                sm1.userid = sm.userid;
                sm1.pay = sm.pay;
                sm1.discount = sm.discount;
                sm1.disper = sm.disper;
                sm1.notes = sm.notes;
                // The array has one slot per local line, so an invoice with no lines uploads an
                // empty array.
                ServiceReference1.SalesDetail[] sdt = new ServiceReference1.SalesDetail[sd.Count];
                for (int i = 0; i < sd.Count; i++)
                {
                    sdt[i] = new ServiceReference1.SalesDetail();
                    sdt[i].InvNo = sd[i].InvNo;
                    sdt[i].ItemID = sd[i].ItemID;
                    sdt[i].Qty = sd[i].Qty;
                    sdt[i].Price = sd[i].Price;
                    sdt[i].UnitID = sd[i].UnitID;
                    sdt[i].Bonus = sd[i].Bonus;
                    sdt[i].Note = sd[i].Note;
                }
                // Sends the account, user name and password parameters to the service, not the
                // static fields.
                return await client.uploadInvoiceAsync(account, userName, password, sm1, sdt);
            }
            catch (Exception ex)
            {
                // Any failure, including network errors, shows its message in an alert on the
                // given page, and the method then returns false.
                await m.DisplayAlert("ترحيل الفواتير", ex.Message, "موافق");
            }
            return false;
        }

        /// <summary>
        /// Fetches users straight from the service without touching the local table. Passwords keep
        /// the service's text, so checkPassword compares them as plain strings. Discount is not
        /// copied.
        /// </summary>
        public async Task<List<User>> getUsers(string account, string userName, string password)
        {
            await Init();
            try
            {
                WebServiceSoapClient client = new(WebServiceSoapClient.EndpointConfiguration.WebServiceSoap);

                ServiceReference1.User[] users = await client.getUsersAsync(account, userName, password);
                List<User> l = new();
                for (int i = 0; i < users.Length; i++)
                    l.Add(new User
                    {
                        ID = users[i].ID,
                        UserName = users[i].UserName,
                        Password = users[i].Password,
                        Branch = users[i].Branch,
                        Enable = users[i].Enable,
                        Edit = users[i].canEdit,
                        Delete = users[i].canDelete,
                        ChangePrice = users[i].ChangePrice
                    });
                return l;
            }
            catch (Exception)
            {
                // Any failure yields an empty list, which callers can't tell apart from an account
                // with no users.
                return new List<User>();
            }
        }

        /// <summary>
        /// Refreshes the whole catalog. It clears items, categories, units, users, customers,
        /// lookups, parameters and item prices, then downloads each again with the static acc, user
        /// and pass and inserts the rows one by one. Sales tables and branches are kept.
        /// </summary>
        public async Task<bool> GetData(DB db, MainPage m)
        {
            try
            {
                WebServiceSoapClient client = new(WebServiceSoapClient.EndpointConfiguration.WebServiceSoap);
                // The deletes run before any download, so an exception later in the sequence
                // leaves tables empty or partly filled until the next successful refresh.
                await DeleteAllItemAsync(db);
                await DeleteAllCatsAsync(db);
                await DeleteAllUnitsAsync(db);
                await DeleteAllUsersAsync(db);
                await DeleteAllCustomersAsync(db);
                await DeleteAllLookupsAsync(db);
                await DeleteAllParametersAsync(db);
                await DeleteAllItemPricesAsync();
                // Items are downloaded first, and their count is the one shown in the final
                // message.
                ServiceReference1.Item[] items = await client.getItemsAsync(acc, user, pass);
                for (int i = 0; i < items.Length; i++)
                    await db.AddItemAsync(new Item
                    {
                        Name = items[i].Name,
                        ItemID = items[i].ItemID,
                        CategoryID = items[i].CategoryID,
                        UnitID = items[i].UnitID,
                        Price = items[i].Price,
                        Qty = items[i].Qty,
                        Barcode = items[i].Barcode,
                        Image = items[i].Image,
                        Suspend = items[i].Suspend
                    });
                ServiceReference1.Category[] cats = await client.getCategoriesAsync(acc, user, pass);
                for (int i = 0; i < cats.Length; i++)
                    await db.AddCategoryAsync(new Category
                    {
                        Name = cats[i].Name,
                        ID = cats[i].ID,
                        showpos = cats[i].showpos
                    });
                ServiceReference1.Unit[] units = await client.getUnitsAsync(acc, user, pass);
                for (int i = 0; i < units.Length; i++)
                    await db.AddUnitAsync(new Unit
                    {
                        Name = units[i].Name,
                        ID = units[i].ID
                    });
                ServiceReference1.Parameter[] param = await client.getParametersAsync(acc, user, pass);
                for (int i = 0; i < param.Length; i++)
                    await db.AddParameterAsync(new Parameter
                    {
                        Val = param[i].Val,
                        ID = param[i].ID
                    });
                ServiceReference1.User[] users = await client.getUsersAsync(acc, user, pass);
                for (int i = 0; i < users.Length; i++)
                {
                    // The service's password is stored only as a salted hash, so checkPassword
                    // takes the PBKDF2 path for these rows.
                    await db.AddUserAsync(new User
                    {
                        ID = users[i].ID,
                        UserName = users[i].UserName,
                        Password = hashPassword(users[i].Password),
                        Branch = users[i].Branch,
                        Discount = users[i].Discount,
                        Enable = users[i].Enable,
                        Edit = users[i].canEdit,
                        Delete = users[i].canDelete,
                        ChangePrice = users[i].ChangePrice
                    });
                    // Only the signed-in user's row updates the static flags, and Preferences
                    // keeps them for the next app start. If no downloaded user has userno's ID,
                    // the flags keep their previous values.
                    if (userno == users[i].ID)
                    {
                        canDelete = users[i].canDelete;
                        canEdit = users[i].canEdit;
                        ChangePrice = users[i].ChangePrice;
                        Preferences.Set("canEdit", canEdit);
                        Preferences.Set("canDelete", canDelete);
                        Preferences.Set("ChangePrice", ChangePrice);
                    }
                }
                ServiceReference1.Customer[] customers = await client.getCustomersAsync(acc, user, pass);
                for (int i = 0; i < customers.Length; i++)
                    await db.AddCustomerAsync(new Customer
                    {
                        customerid = customers[i].customerid,
                        customer = customers[i].customer,
                        phone = customers[i].phone,
                        address = customers[i].address,
                        balance = customers[i].balance,
                        custcat = customers[i].custcat,
                        city = customers[i].city
                    });
                ServiceReference1.Lookups[] lookups = await client.getLookupsAsync(acc, user, pass);
                for (int i = 0; i < lookups.Length; i++)
                    await db.AddLookupAsync(new Lookups
                    {
                        id = lookups[i].id,
                        val = lookups[i].val,
                        cat = lookups[i].cat
                    });
                // Price rows are appended without a key, which is why DeleteAllItemPricesAsync
                // must clear them first to avoid duplicates.
                ServiceReference1.ItemPrices[] itemPrices = await client.getItemPricesAsync(acc, user, pass);
                for (int i = 0; i < itemPrices.Length; i++)
                    await db.AddItemPricesAsync(new ItemPrices
                    {
                        CAT_NO = itemPrices[i].CAT_NO,
                        CAT_SPRICE = itemPrices[i].CAT_SPRICE,
                        ITE_NO = itemPrices[i].ITE_NO,
                        PRC_NO = itemPrices[i].PRC_NO
                    });
                // Reached only when every download and insert succeeded.
                await m.DisplayAlert("تحديث البيانات", "تم تحديث : " + items.Length + " صنف", "موافق");
            }
            catch (Exception ex)
            {
                // Any exception stops the refresh at that point, shows its message and returns
                // false.
                await m.DisplayAlert("تحديث البيانات", ex.Message, "موافق");
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Holds an item's selling price for one category. The rows have no primary key and are found
    /// by ITE_NO and CAT_NO.
    /// </summary>
    public class ItemPrices
    {
        public int PRC_NO { get; set; }
        public int CAT_NO { get; set; }
        public int ITE_NO { get; set; }
        public double CAT_SPRICE { get; set; }
    }

    public class Item
    {
        /// <summary>
        /// Items use the service's ItemID as their key, so a download containing a repeated ID
        /// throws and aborts GetData. GetData does not fill Note, Bonus, Width or Height.
        /// </summary>
        [PrimaryKey]
        public int ItemID { get; set; }
        public int UnitID { get; set; }
        public int CategoryID { get; set; }
        public string? Name { get; set; }
        public string? Barcode { get; set; }
        public string? Note { get; set; }
        public string? Image { get; set; }
        public double Price { get; set; }
        public double Qty { get; set; }
        public double Bonus { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public bool Suspend { get; set; }
    }

    public class Category
    {
        [PrimaryKey]
        public int ID { get; set; }
        public string? Name { get; set; }
        public bool showpos { get; set; }
    }

    /// <summary>
    /// Local copy of a service user. Password holds either a PBKDF2 string from GetData or plain
    /// text, and checkPassword handles both.
    /// </summary>
    public class User
    {
        [PrimaryKey]
        public int ID { get; set; }
        public string? UserName { get; set; }
        public string? Password { get; set; }
        public string? Branch { get; set; }
        public bool Enable { get; set; }
        public bool Edit { get; set; }
        public bool Delete { get; set; }
        public bool ChangePrice { get; set; }
        public double Discount { get; set; }
    }

    public class Unit
    {
        [PrimaryKey]
        public int ID { get; set; }
        public string? Name { get; set; }
    }

    /// <summary>
    /// One invoice line, tied to its SalesMaster by InvNo. SQLite assigns the ID on insert.
    /// </summary>
    public class SalesDetail
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public int InvNo { get; set; }
        public string? Name { get; set; }
        public int ItemID { get; set; }
        public int UnitID { get; set; }
        public double Qty { get; set; }
        public double Bonus { get; set; }
        public double Price { get; set; }
        public string? Note { get; set; }
    }

    /// <summary>
    /// Invoice header keyed by InvNo. GetSalesMasterUnpostedAsync selects the rows whose closed
    /// flag is false.
    /// </summary>
    public class SalesMaster
    {
        [PrimaryKey]
        public int InvNo { get; set; }
        public int QueNo { get; set; }
        public DateTime date { get; set; }
        public string? customerid { get; set; }
        public string? customer { get; set; }
        public int customercat { get; set; }
        public string? notes { get; set; }
        public int pay { get; set; }
        public double total { get; set; }
        public double discount { get; set; }
        public double disper { get; set; }
        public int userid { get; set; }
        public string? branch { get; set; }
        public bool closed { get; set; }
        public bool audit { get; set; }
    }

    /// <summary>
    /// A smaller invoice header with no queue, discount or branch fields, written by
    /// SaveTransMasterAsync.
    /// </summary>
    public class TransMaster
    {
        [PrimaryKey]
        public int InvNo { get; set; }
        public DateTime date { get; set; }
        public string? customerid { get; set; }
        public string? customer { get; set; }
        public int pay { get; set; }
        public double total { get; set; }
        public int userid { get; set; }
        public bool closed { get; set; }
    }

    public class Lookups
    {
        [PrimaryKey]
        public int id { get; set; }
        public string? val { get; set; }
        public int cat { get; set; }
    }

    /// <summary>
    /// Customers are keyed by the service's text customerid, which GetCustomersAsync also matches
    /// exactly.
    /// </summary>
    public class Customer
    {
        [PrimaryKey]
        public string? customerid { get; set; }
        public string? customer { get; set; }
        public string? phone { get; set; }
        public string? address { get; set; }
        public double balance { get; set; }
        public int custcat { get; set; }
        public int city { get; set; }
    }

    /// <summary>
    /// Key/value settings that GetData downloads and getSettings reads.
    /// </summary>
    public class Parameter
    {
        [PrimaryKey]
        public string? ID { get; set; }
        public string? Val { get; set; }
    }

    public class Branches
    {
        [PrimaryKey]
        public int ID { get; set; }
        public string? Code { get; set; }
        public string? Name { get; set; }
        public string? Cash { get; set; }
        public string? Cost { get; set; }
        public string? Store { get; set; }
    }

    public static class Constants
    {
        public const string DatabaseFilename = "elvinia.db3";

        /// <summary>
        /// ReadWrite with Create opens the file or makes it if absent. SharedCache lets connections
        /// in the process share one page cache.
        /// </summary>
        public const SQLiteOpenFlags Flags =
            SQLiteOpenFlags.ReadWrite |
            SQLiteOpenFlags.Create |
            SQLiteOpenFlags.SharedCache;

        /// <summary>
        /// Computed on each access from FileSystem.AppDataDirectory, the app's private data folder
        /// on each platform.
        /// </summary>
        public static string DatabasePath =>
            Path.Combine(FileSystem.AppDataDirectory, DatabaseFilename);
    }
}
