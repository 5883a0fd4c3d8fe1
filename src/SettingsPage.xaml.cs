/*
 * Keeps the settings screen and the app's stored preferences in step. When the page loads, each
 * switch, picker and the invoice-number entry is filled from the preference key that shares its
 * name. From then on, every change handler writes that control's new value back under the same
 * key, so each setting is saved as it changes. Two buttons act on stored state beyond single
 * settings: one clears the saved login details and opens the login page with the same database,
 * and the other deletes all sales rows once the entry matches a fixed code.
 */
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Storage;
using System;

namespace RalteBex
{
    public partial class SettingsPage : ContentPage
    {
        /// <summary>
        /// Database handle given by the constructor; it is passed on to the login page and to both
        /// delete calls.
        /// </summary>
        DB db;
        public SettingsPage(DB _db)
        {
            db = _db;    
            InitializeComponent();

        }
        /// <summary>
        /// Nine light colors. The page itself never indexes this array or the next one; both are
        /// public and static so other code can read them.
        /// </summary>
        public static Color[] colors = new Color[] { Colors.LightSteelBlue, Colors.LightGreen, Colors.LightPink, Colors.LightSalmon, Colors.LightSeaGreen, Colors.LightBlue, Colors.LightCoral, Colors.LightSkyBlue, Colors.LightGray };
        public static Color[] colors2 = new Color[] { Colors.Red, Colors.Green, Colors.Blue, Colors.Yellow, Colors.Magenta, Colors.Cyan, Colors.Gray, Colors.Brown,   Colors.Orange };
        private void ShowCats_Toggled(object sender, ToggledEventArgs e)
        {
            Preferences.Set("ShowCats",ShowCats.IsToggled);
        }

        /// <summary>
        /// Controls are filled on each load rather than in the constructor. Setting IsToggled or
        /// SelectedIndex here can fire the matching change handler, which only saves the value it
        /// was just given. ShowCats, ShowImages and ShowMaster default to on, the other switches to
        /// off, the pickers to index 0 and the invoice number to "1".
        /// </summary>
        private void ContentPage_Loaded(object sender, EventArgs e)
        {
            btnCashClose.IsToggled = Preferences.Get("btnCashClose", false);
            btnPrint.IsToggled = Preferences.Get("btnPrint", false);
            SelectCust.IsToggled = Preferences.Get("SelectCust", false);
            PayCredit.IsToggled = Preferences.Get("PayCredit", false);
            ShowCats.IsToggled = Preferences.Get("ShowCats", true);
            ShowBarcode.IsToggled = Preferences.Get("ShowBarcode", false);
            ShowQueNo.IsToggled = Preferences.Get("ShowQueNo", false);
            AutoNew.IsToggled= Preferences.Get("AutoNew", false);
            AutoPrint.IsToggled= Preferences.Get("AutoPrint", false);
            ShowTitle.IsToggled= Preferences.Get("ShowTitle", false);
            PrintText.IsToggled= Preferences.Get("PrintText", false);
            SumSameItems.IsToggled= Preferences.Get("SumSameItems", false);
            ShowImages.IsToggled= Preferences.Get("ShowImages", true);
            AutoUpload.IsToggled= Preferences.Get("AutoUpload", false);
            ItemsCatalog.IsToggled= Preferences.Get("ItemsCatalog", false);
            ShowMaster.IsToggled = Preferences.Get("ShowMaster", true);
            btnMenu.IsToggled = Preferences.Get("btnMenu", false);
            ItemsSize.SelectedIndex= Preferences.Get("ItemsSize", 0);
            ItemsColor.SelectedIndex = Preferences.Get("ItemsColor", 0);
            ItemsBackColor.SelectedIndex = Preferences.Get("ItemsBackColor", 0);
            // The invoice number is stored as raw text, not parsed, so whatever the entry holds is
            // kept as it is.
            invno.Text = Preferences.Get("invno", "1");
        }

        private void ShowBarcode_Toggled(object sender, ToggledEventArgs e)
        {
            Preferences.Set("ShowBarcode", ShowBarcode.IsToggled);
        }

        private void ShowQueNo_Toggled(object sender, ToggledEventArgs e)
        {
            Preferences.Set("ShowQueNo", ShowQueNo.IsToggled);
        }

        private void AutoPrint_Toggled(object sender, ToggledEventArgs e)
        {
            Preferences.Set("AutoPrint",AutoPrint.IsToggled);
        }

        private void AutoNew_Toggled(object sender, ToggledEventArgs e)
        {
            Preferences.Set("AutoNew", AutoNew.IsToggled);
        }

        private void ShowTitle_Toggled(object sender, ToggledEventArgs e)
        {
            Preferences.Set("ShowTitle", ShowTitle.IsToggled);
        }

        private void PrintText_Toggled(object sender, ToggledEventArgs e)
        {
            Preferences.Set("PrintText", PrintText.IsToggled);
        }

        private void SumSameItems_Toggled(object sender, ToggledEventArgs e)
        {
            Preferences.Set("SumSameItems", SumSameItems.IsToggled);
        }

        private void ShowImages_Toggled(object sender, ToggledEventArgs e)
        {
            Preferences.Set("ShowImages",ShowImages.IsToggled);
        }

        /// <summary>
        /// Opens the download address in the system browser and adds no handling of its own around
        /// the call.
        /// </summary>
        private async void Button_Clicked_1(object sender, EventArgs e)
        {
            await Browser.OpenAsync(new Uri("https://downloads.example/ALSAFIPOS.apk"));
        }

        /// <summary>
        /// Blanks the four stored login fields and also removes the password held in SecureStorage,
        /// so neither store keeps it. PushAsync leaves this page on the navigation stack under the
        /// login page.
        /// </summary>
        private async void Button_Clicked_2(object sender, EventArgs e)
        {
            Preferences.Set("userno", "");
            Preferences.Set("account","");
            Preferences.Set("username","");
            Preferences.Set("password","");
            SecureStorage.Remove("password");
            await Navigation.PushAsync(new LoginPage(db));  
        }

        private void AutoUpload_Toggled(object sender, ToggledEventArgs e)
        {
            Preferences.Set("AutoUpload", AutoUpload.IsToggled);
        }

        private void ItemsColor_SelectedIndexChanged(object sender, EventArgs e)
        {
            Preferences.Set("ItemsColor",ItemsColor.SelectedIndex);
        }

        private void ItemsBackColor_SelectedIndexChanged(object sender, EventArgs e)
        {
            Preferences.Set("ItemsBackColor",ItemsBackColor.SelectedIndex);
        }
 
        /// <summary>
        /// Fires on every keystroke, so typing "12" saves "1" and then "12", and clearing the box
        /// saves an empty string.
        /// </summary>
        private void invno_TextChanged(object sender, TextChangedEventArgs e)
        {
            Preferences.Set("invno",invno.Text);
        }

        private void ItemsCatalog_Toggled(object sender, ToggledEventArgs e)
        {
            Preferences.Set("ItemsCatalog", ItemsCatalog.IsToggled);
        }

        private void ItemsSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            Preferences.Set("ItemsSize", ItemsSize.SelectedIndex);
        }

        private void ShowMaster_Toggled(object sender, ToggledEventArgs e)
        {
            Preferences.Set("ShowMaster", ShowMaster.IsToggled);
        }

        /// <summary>
        /// Anything other than an exact match does nothing and shows no message.
        /// </summary>
        private async void Button_Clicked(object sender, EventArgs e)
        {
            if (Password.Text.Equals("2225"))
            {
                // Master rows are deleted before detail rows. Both calls are awaited in turn, so
                // the alert appears only after both have finished.
                await db.DeleteAllSalesMasterAsync(db);
                await db.DeleteAllSalesDetailAsync(db);
                await DisplayAlert("ELVINIA POS", "Deleted", "OK");
            }
        }

        private void btnMenu_Toggled(object sender, ToggledEventArgs e)
        {
            Preferences.Set("btnMenu", btnMenu.IsToggled);
        }

        private void SelectCust_Toggled(object sender, ToggledEventArgs e)
        {
            Preferences.Set("SelectCust", SelectCust.IsToggled);
        }

        private void PayCredit_Toggled(object sender, ToggledEventArgs e)
        {
            Preferences.Set("PayCredit", PayCredit.IsToggled);
        }

        private void btnPrint_Toggled(object sender, ToggledEventArgs e)
        {
            Preferences.Set("btnPrint", btnPrint.IsToggled);

        }

        private void btnCashClose_Toggled(object sender, ToggledEventArgs e)
        {
            Preferences.Set("btnCashClose", btnCashClose.IsToggled);
        }
    }
}
