using Microsoft.Maui.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RalteBex;



public partial class CategoriesPage : ContentPage
{
    ItemsPage m;
    DB db;
    public ObservableCollection<Category> Items { get; set; }
    public CategoriesPage(ItemsPage mainpage)
    {
        m = mainpage;
        InitializeComponent();
      
        Items = new ObservableCollection<Category>();
        BindingContext = this;
    }

    /// <summary>
    /// Appends to Items without clearing it first. Only ID and Name are copied into new Category
    /// objects.
    /// </summary>
    public async void loadData(DB _db)
    {
        db = _db;
        List<Category>l= await db.GetCategoriesAsync();
        for(int i=0;i< l.Count;i++)
        {
            Items.Add(new Category
            {
                ID= l[i].ID,
                Name= l[i].Name,
            });
            
        }
    }

    private async void Button_Clicked(object sender, EventArgs e)
    {
        await Navigation.PopAsync(true);
    }

    private async void CategoryListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
    {
        // Reloads the items page, when one opened this page, filtered by the chosen category ID,
        // with an empty second argument, then closes this page. db is whatever the last loadData
        // call supplied.
        var category =(Category) e.SelectedItem;
        m?.loadData(db, category.ID, "");
        await Navigation.PopAsync();
    }
}
