/*
 * Edits an existing sales invoice header: loadData fills the form from a SalesMaster, the customer
 * picker calls setCustomer back, and saving closes the page and passes a rebuilt SalesMaster to
 * MainPage.updateInvoice. The page only builds its controls inside loadData, so loadData must run
 * before it is shown.
 */
using System;

namespace RalteBex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class EditInvoice : ContentPage
    {
        MainPage m;
        SalesMaster salesMaster;
        DB db;
        public EditInvoice(MainPage mainpage,DB _db)
        {
            m = mainpage;db = _db;
           
        }

        public async void loadData(SalesMaster sm)
        {
            InitializeComponent();
            
            salesMaster = sm;
            notes.Text = sm.notes;
            discount.Text = "" + sm.discount;
            // The stored pay value counts from 1 and the picker index from 0, so pay 2 selects
            // index 1.
            pay.SelectedIndex = sm.pay - 1;

            invno.Text = "" + sm.InvNo;
            date.Text = "" + sm.date;
            customer.Text = sm.customer;
            customerid.Text = sm.customerid;
            customercat.Text = "" + sm.customercat;
            disper.Text = sm.disper+"";
        }

        private async void btnSave_Clicked(object sender, EventArgs e) // تحزين
        {
            // Picker index 1 (pay 2) cannot be saved without a chosen customer.
            if (customerid.Text.Equals("") && pay.SelectedIndex == 1)
            {
                await m.DisplayAlert("ELVINIA POS", "يجب احتيار العميل", "موافق"); return;

            }
            await Navigation.PopAsync(true);
            // Save converts pay back to a 1-based value, and int.Parse throws if the invoice
            // number is not numeric.
            m.updateInvoice(new SalesMaster { InvNo = int.Parse(invno.Text), customer = customer.Text, customerid = customerid.Text, customercat = DB.parseInt(customercat.Text), 
                notes = notes.Text, discount = DB.parse(discount.Text), disper = DB.parse(disper.Text), pay = pay.SelectedIndex + 1 });
        }

        private async void btnCancel_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync(true);
        }

        private async void btnDelete_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync(true);
        }

        private async void btnCustomers_Clicked(object sender, EventArgs e)
        {
            // Passing this lets the customer list call setCustomer on this page.
            CustomersPage cp = new CustomersPage(m,this, db, false);
            cp.loadData(db,"",0);
            await Navigation.PushAsync(cp);
              

        }
        public void setCustomer(Customer c)
        {
            customer.Text = c.customer;
            customerid.Text = c.customerid;
            customercat.Text = ""+c.custcat;
            
        }
    }
}
