/*
 * Edits one stored item: loadData fills the entry fields and the category picker from an item and
 * keeps that item. btnSave_Clicked then writes the edited fields back through the DB, together
 * with the remaining fields copied from the kept item. loadData must therefore run before a save.
 */
using Microsoft.Maui.Controls;
using System.Collections.ObjectModel;

namespace RalteBex.Define;

public partial class DefineItem : ContentPage
{
    private DB db;

    public ObservableCollection<Item> Items { get; set; }
    public ObservableCollection<Category> Categories { get; set; }
    public Category SelectedCategory;
    Item item;

    public DefineItem(DB _db)
    {
        db = _db;
        InitializeComponent();
        Items = new ObservableCollection<Item>();
        Categories = new ObservableCollection<Category>();
        BindingContext = this;
    }

    public async void loadData(Item item)
    {
        this.item = item;
        var cats = await db.GetCategoriesAsync();
        // Starts at 0, so an item whose CategoryID matches no category shows the first one. For
        // example, category IDs 4, 7 and 9 with CategoryID 7 give index 1.
        var catindex = 0;
        for (int i = 0; i < cats.Count; i++)
        {
            Categories.Add(cats[i]);
            if (cats[i].ID == item.CategoryID)
            {
                catindex = i;
            }
        }

        ItemID.Text = item.ItemID.ToString();
        Name.Text = item.Name.ToString();
        Barcode.Text = item.Barcode.ToString();
        UnitID.Text = item.UnitID.ToString();
        Price.Text = item.Price.ToString();
        CategoryID.SelectedIndex = catindex;
    }

    private async void btnSave_Clicked(object sender, EventArgs e)
    {
        // ItemID and UnitID must hold whole numbers, since Int32.Parse throws on anything else.
        var category = CategoryID.SelectedItem as Category;
        // Quantity, bonus, size, suspension, note and image are kept from the loaded item; the list
        // made its image name absolute, so the name is stored relative to the app data folder again.
        await db.UpdateItemAsync(new Item()
        {
            ItemID = Int32.Parse(ItemID.Text),
            Name = Name.Text,
            Barcode = Barcode.Text,
            CategoryID = category.ID,
            UnitID = Int32.Parse(UnitID.Text),
            Price = DB.parse(Price.Text),
            Qty = item.Qty,
            Bonus = item.Bonus,
            Height = item.Height,
            Width = item.Width,
            Suspend = item.Suspend,
            Note = item.Note,
            Image = Path.GetRelativePath(FileSystem.AppDataDirectory, item.Image)
        });
        await DisplayAlert("", "Saved", "Ok");

    }
}
