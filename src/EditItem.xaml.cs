using Android;
using Android.App;
using System;
using System.Collections.Generic;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Controls.Internals;
using System.Collections.ObjectModel;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Shapes;
using static Android.Provider.ContactsContract;
using Microsoft.Maui.Storage;
using SQLite;
using Microsoft.Maui.Platform;
using Android.Bluetooth;
using static Android.Content.ClipData;
using Java.Lang;
using static Android.Util.EventLogTags;
using Microsoft.Maui.Controls.PlatformConfiguration;
using static SQLite.SQLite3;
using static Microsoft.Maui.ApplicationModel.Permissions;

namespace RalteBex;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class EditItem : ContentPage
{
	MainPage m;
	Item item;
	ObservableCollection<Item> Items;

    public EditItem(MainPage mainpage)
	{
		m = mainpage;
	}
	public async void loadData(ObservableCollection<Item> items, Item i, DB db)
	{
		Items = items;
		item = i;
		// InitializeComponent runs here rather than in the constructor, so the named controls
		// exist only after loadData is called.
		InitializeComponent();
        itemname.Text = item.Name.ToString();
		List<Unit> u = await db.GetUnitAsync(item.UnitID);
       // Takes the first unit returned; an empty result throws here.
       itemunit.Text = u[0].Name;
		// Setting a stepper fires its ValueChanged handler, which rewrites the entry text from the
		// stepper value, clamped to the XAML range (0–100, or 0–1000 for price); so each stepper is
		// set first and its entry then shows the row's own value.
		stepper.Value = item.Qty;
        qty.Text = item.Qty.ToString();
		stepper2.Value = item.Bonus;
		bonus.Text = item.Bonus.ToString();
		stepper3.Value = item.Price;
		price.Text = item.Price.ToString();
		// Price entry and stepper are editable only when DB.ChangePrice is true.
		price.IsEnabled = stepper3.IsEnabled = DB.ChangePrice;
		notes.Text = item.Note;
	}	
	private async void btnSave_Clicked(object sender, EventArgs e)
	{
		await Navigation.PopAsync();
		item.Qty = DB.parse(qty.Text);
		item.Price = DB.parse(price.Text);
        item.Bonus = DB.parse(bonus.Text);
        item.Note = notes.Text;
        // Only the edited row is replaced; the other rows of the same item stay as they are.
        for (int i = 0; i < Items.Count; i++)
        {
            if (Items[i] == item)
            {
                Items[i] = item;
            }
               
        }
        m.calcTotals();
    }

	private async void btnCancel_Clicked(object sender, EventArgs e)
	{
        await Navigation.PopAsync();
    }

	private async void btnDelete_Clicked(object sender, EventArgs e)
	{
        // The page is popped before the item is removed and totals are recalculated.
        await Navigation.PopAsync();
        Items.Remove(item);
        m.calcTotals();
    }

	private void Stepper_ValueChanged(object sender, ValueChangedEventArgs e)
	{
		qty.Text = stepper.Value.ToString();
	}

	private void stepper2_ValueChanged(object sender, ValueChangedEventArgs e)
	{
        bonus.Text = stepper2.Value.ToString();
    }

	private void stepper3_ValueChanged(object sender, ValueChangedEventArgs e)
	{
        price.Text = stepper3.Value.ToString();
    }


}

public class BluetoothDevice
{
    public string Name { get; set; }
    public string Address { get; set; }
}
