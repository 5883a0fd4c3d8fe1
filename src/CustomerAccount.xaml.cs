/*
 * Page that shows one customer's name, ID and balance, which setCustomer fills in, and saves a
 * transaction record built from those fields through the DB given to the constructor.
 */
using System;
using Microsoft.Maui.Controls;

namespace RalteBex;

public partial class CustomerAccount : ContentPage
{
    MainPage m;
    DB db;
    SalesMaster salesMaster;
    public CustomerAccount(MainPage mainpage,DB _db)
    {
        m = mainpage;
        db = _db;
        
        InitializeComponent();

        

    }

    public void  setCustomer(Customer c) 
    {
        
        customer.Text = c.customer;
        customerid.Text = c.customerid;
        balance.Text = c.balance.ToString();
        
    }

  

    public async void loadData(SalesMaster sm)
    {
    }





    private async void btnSave_Clicked(object sender, EventArgs e)
    {
        // If the total text is not a number, the handler returns without saving or showing an
        // alert.
        if (!double.TryParse(total.Text, out double amount))
            return;
        TransMaster transMaster = new TransMaster();
        transMaster.InvNo = 0;
        transMaster.date= DateTime.Now;
        transMaster.total = amount;
        // The picker's zero-based index is stored one higher, so the first option is saved as 1
        // and no selection (-1) as 0.
        transMaster.pay = pay.SelectedIndex + 1;
        transMaster.customer = this.customer.Text;
        transMaster.customerid = this.customerid.Text;
        await db.SaveTransMasterAsync(transMaster);
        await DisplayAlert("ELVINIA POS", "تم الحفظ", "OK");

    }

    private async void btnCancel_Clicked(object sender, EventArgs e)
    {
        await Navigation.PopAsync(true);

    }

    private async  void btnDelete_Clicked(object sender, EventArgs e)
    {
        await Navigation.PopAsync(true);
    }

    private async void btnCustomers_Clicked(object sender, EventArgs e)
    {
      

    }
}
