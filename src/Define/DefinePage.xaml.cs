/*
 * A button click builds a ListItems page for the main page, loads it from the DB with 0 and an
 * empty string, and pushes it.
 */
using Microsoft.Maui.Controls;

namespace RalteBex.Define;

public partial class DefinePage : ContentPage
{
    private MainPage m;
    private DB db;
    public DefinePage(MainPage _m, DB _db)
    {
        m = _m;
        db = _db;
        InitializeComponent();
    }

    private void Button_Clicked(object sender, EventArgs e)
    {
        var a = new ListItems(m);
       
        a.loadData(db, 0, "");
        Navigation.PushAsync(a);
    }
}
