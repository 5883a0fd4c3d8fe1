/*
 * Builds a sales receipt for one invoice number from the database and shows it either as an HTML
 * table in the WebView or as plain text in a label. It can then hand a PNG capture or a UTF-8 text
 * file to another app through an Android view intent. loadData must run first: it fills the
 * templates held in instance fields by string replacement and overwrites those fields, so a second
 * call on the same page finds no placeholders left. The PrintText preference is cached in
 * printtext, which Button_Clicked and OpenLink read later to pick the file name and MIME type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Media;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;
using System.Text.RegularExpressions;
using RalteBex;
using Microsoft.Maui.Graphics;
using System.IO;
using System.IO.Compression;
using System.Runtime.CompilerServices;

using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Java.Net;

using AndroidX.Core.Content;
using AndroidX.Core.Graphics;
using Environment = System.Environment;
using File = System.IO.File;
using IOException = System.IO.IOException;
using Uri = Android.Net.Uri;




using Android.App;
using Android.Content;
using Android.OS;
using Java.IO;


namespace RalteBex;
public partial class PrintPage : ContentPage
{
    /// <summary>
    /// Set from the PrintText preference in loadData and read afterwards to choose between text
    /// output and image output.
    /// </summary>
    private bool printtext = false;

    string text = @"
@Title1
@Title2
@Title3
--------------
فاتورة مبيعات
--------------
@queno
الرقم : @invno
التاريخ : @date
طريقة الدفع : @pay
@customer
@phone
@address
الموظف : @user
--------------
الكمية  السعر   المجموع
--------------
@details
--------------
الاجمالي : @gtotal
--------------
@Footer1
@Footer2
";
  string html = @"
<html dir=rtl><body style='font-size:25%;margin: 0px;'>
<table cellpadding=2 border=1 width=100%  style=""border-collapse: collapse;"" width=100%>
<tr ><td colspan=4 align=center>@Title1</td> </tr>
<tr ><td colspan=4 align=center>@Title2</td> </tr>
<tr ><td colspan=4 align=center>@Title3</td> </tr>
<tr style=""background-color:lightgray;font-size: 20pt""><td colspan=4 align=center>فاتورة مبيعات</td> </tr>
@queno
<tr><td colspan=1> الرقم </td> <td colspan=3>@invno</td> </tr> 
<tr> <td colspan=1>التاريخ  :</td> <td colspan=3>@date</td> </tr> 
<tr> <td colspan=1>طريقة الدفع :</td> <td colspan=3>@pay</td> </tr> 
@customer
@phone
@address
<tr> <td colspan=1>الموظف :</td> <td colspan=3>@user</td> </tr> 
<tr style=""background-color:lightgray;"">  <td>الصنف</td><td >الكمية</td> <td >السعر</td> <td >المجموع</td> </tr> 
@details 
<tr style=""background-color:lightgray;""> <td>الاجمالي :</td> <td colspan=3><big>@gtotal<big></td> </tr> 
<tr ><td colspan=4 align=center>@Footer1</td> </tr>
<tr ><td colspan=4 align=center>@Footer2</td> </tr>
</table></body></html>";
    string details = "<tr > <td>@item</td><td >@qty</td> <td >@price</td> <td >@total</td> </tr> ";
    /// <summary>
    /// This queue-number row is emptied unless the ShowQueNo preference is set.
    /// </summary>
    string queno = @"<tr style='font-size: 20pt;'><td colspan=2> رقم الدور </td> <td colspan=2>@queno</td> </tr> 
";
    string customer = "<tr> <td colspan=1>العميل :</td> <td colspan=3>@customer</td> </tr> ";
    string phone = "<tr> <td colspan=1>الهاتف :</td> <td colspan=3>@phone</td> </tr> ";
    string address = "<tr> <td colspan=1>العنوان :</td> <td colspan=3>@address</td> </tr> ";



    public PrintPage()
    {
        InitializeComponent();

    }

    public async void loadData(DB db, int invno)
    {

        // Text mode swaps the row templates for plain-text lines, and this happens before any
        // placeholder is filled.
        printtext=   Preferences.Get("PrintText", false);
        if (printtext)
        {
            queno = "رقم الدور: @queno";
            customer = "العميل :   @customer";
            phone = "الهاتف :  @phone";
            address = "العنوان :   @address";
            details = "@item\r\n@qty    @price  @total\r\n";
         }

        // With no detail lines the method returns before setting any view, so the page stays
        // empty.
        List<SalesDetail> sd = await db.GetSalesDetailAsync(invno);
        if (sd.Count <= 0) { return; }
        string sde = "";
        for (int a = 0; a < sd.Count; a++)
        {
            // Each line total is Qty times Price, and all three figures use N2 format; for
            // example, qty 2 and price 1.5 give 2.00, 1.50 and 3.00 under a culture that uses a
            // period for decimals.
            sde = sde + details.Replace("@item", sd[a].Name).Replace("@qty", sd[a].Qty.ToString("N2")).Replace("@price", sd[a].Price.ToString("N2")).Replace("@total", (sd[a].Qty * sd[a].Price).ToString("N2"));
        }

        // Only the first master row is read for the header fields.
        List<SalesMaster> sm = await db.GetSalesMasterAsync(invno);
        // The value is filled in before the ShowQueNo check, and that check can still blank the
        // whole row.
        queno = queno.Replace("@queno", sm[0].QueNo.ToString());

        if (!Preferences.Get("ShowQueNo", false))
        {
            queno = "";
        }

        // The customers returned are filtered again by customerid, and phone and address come from
        // the first match.
        List<Customer> customerlist = (await db.GetCustomersAsync(sm[0].customerid, 0)).FindAll(c => c.customerid == sm[0].customerid);
        customer = customer.Replace("@customer", sm[0].customer.ToString());   
        // An empty customer name removes the whole customer row, not just its value.
        if (sm[0].customer.Equals(""))
        {
            customer = "";
        }

    // customer
        if (customerlist.Count > 0)
        {
             // The phone and address rows are each dropped when their value is empty, and both are
             // dropped when no customer matches.
             phone = phone.Replace("@phone", customerlist[0].phone.ToString());
            if (customerlist[0].phone.Equals(""))
            {
                phone = "";
            }
            address = address.Replace("@address", customerlist[0].address.ToString());
            if (customerlist[0].address.Equals(""))
            {
                address = "";
            }
        } else {phone = ""; address = "";}



        // @details is replaced last, so item names that contain text such as @user stay as they
        // are, and each getSettings call is awaited in turn.
        html = html.Replace("@invno", sm[0].InvNo.ToString()).Replace("@queno", queno).Replace("@date", sm[0].date.ToString("yyyy-MM-dd")).Replace("@pay", getPayName(sm[0].pay)).Replace("@customer",customer).Replace("@phone", phone).Replace("@address",address).Replace("@gtotal", sm[0].total.ToString("N2")).Replace("@user", DB.user).Replace("@Title1", await db.getSettings(db, "Title1")).Replace("@Title2", await db.getSettings(db, "Title2")).Replace("@Title3", await db.getSettings(db, "Title3")).Replace("@Footer1", await db.getSettings(db, "Footer1")).Replace("@Footer2", await db.getSettings(db, "Footer2")).Replace("@user", DB.user).Replace("@details", sde);
        // The text template gets the same chain of replacements, with every setting read a second
        // time.
        text = text.Replace("@invno", sm[0].InvNo.ToString()).Replace("@queno", queno).Replace("@date", sm[0].date.ToString("yyyy-MM-dd")).Replace("@pay", getPayName(sm[0].pay)).Replace("@customer", customer).Replace("@phone", phone).Replace("@address", address).Replace("@gtotal", sm[0].total.ToString("N2")).Replace("@user", DB.user).Replace("@Title1", await db.getSettings(db, "Title1")).Replace("@Title2", await db.getSettings(db, "Title2")).Replace("@Title3", await db.getSettings(db, "Title3")).Replace("@Footer1", await db.getSettings(db, "Footer1")).Replace("@Footer2", await db.getSettings(db, "Footer2")).Replace("@user", DB.user).Replace("@details", sde);



        HtmlWebViewSource wvs = new HtmlWebViewSource();

        wvs.Html = html;



        MyWebView.Source = wvs;

        // The multiline pattern deletes lines that are empty or contain only whitespace, together
        // with the line breaks after them; an empty @phone, for example, leaves no gap.
        text = Regex.Replace(text, @"^\s+$[\r\n]*", string.Empty, RegexOptions.Multiline);
        lblPrint.Text = text;

        

        // The visibility of both views changes only in text mode.
        if (printtext)
        {
            MyWebView.IsVisible = false;
            lblPrint.IsVisible = true;
        }

        // Output starts at once with a null sender and null arguments, which Button_Clicked does
        // not use.
        if (Preferences.Get("AutoPrint", false))
         { Button_Clicked(null, null); }



    }


    /// <summary>
    /// Pay codes 1, 2 and 3 map to labels, and any other code gives an empty string.
    /// </summary>
    public static string getPayName(int pay)
    {
        if (pay == 1) return "نقدي";
        if (pay == 2) return "ذمم";
        if (pay == 3) return "فيزا";
        return "";
    }


    /// <summary>
    /// Shows the graphics view with a CustomDrawable, hides the other two views, captures the
    /// drawing to invoice.png and opens it.
    /// </summary>
    async void createImage()
    {

        MyGraphicsView.IsVisible = true;
        MyWebView.IsVisible = false;
        lblPrint.IsVisible = false;
        MyGraphicsView.Drawable = new CustomDrawable();
        var screen = await MyGraphicsView.CaptureAsync();
        string filePath = Path.Combine(FileSystem.AppDataDirectory, "invoice.png");

        using var outputStream = File.Create(filePath);
        await screen.CopyToAsync(outputStream, ScreenshotFormat.Png);
        OpenLink(filePath);
    }

    /// <summary>
    /// Writes what the WebView shows to invoice.png in the app data folder, for OpenLink to hand
    /// to the viewer.
    /// </summary>
    async Task AndroidCapture()
    {
        var screen = await MyWebView.CaptureAsync();
        string filePath = Path.Combine(FileSystem.AppDataDirectory, "invoice.png");

        // File.Create overwrites any earlier invoice.png.
        using var outputStream = File.Create(filePath);
        await screen.CopyToAsync(outputStream, ScreenshotFormat.Png);
    }

    private async void btnCancel_Clicked(object sender, EventArgs e)
    {
        await Navigation.PopAsync(true);
    }

    /// <summary>
    /// The file name has to match what gets written: invoice.txt holds the UTF-8 text, and
    /// invoice.png is the fixed name that AndroidCapture writes.
    /// </summary>
    private async void Button_Clicked(object sender, EventArgs e)
    {

        string filename = "invoice.png";
        if (printtext) { filename = "invoice.txt"; }

        string data = html;

        string filePath = Path.Combine(FileSystem.AppDataDirectory, filename);

        // text test
        if (printtext)
        {
            data = text;
            File.WriteAllText(filePath, data, Encoding.UTF8);
            OpenLink(filePath);
        }
        else
        {
            // The capture is awaited so the PNG is written and its stream closed before OpenLink
            // passes it on.
            await AndroidCapture();
            OpenLink(filePath);
        }
    }

    private void printImage()
    {
    }



    private async void OpenLink(string filePath)
    {
        // The FileProvider authority is the package name plus ".fileprovider", and GetUriForFile
        // throws when the path lies outside the folders that provider exposes.
        var filePathUri = AndroidX.Core.Content.FileProvider.GetUriForFile(Android.App.Application.Context, Android.App.Application.Context.PackageName + ".fileprovider", new Java.IO.File(filePath));
        Intent intent = new Intent(Intent.ActionView);
        // The MIME type follows the file: plain text for invoice.txt, PNG for invoice.png.
        intent.SetDataAndType(filePathUri, printtext ? "text/plain" : "image/png");
        // The read grant lets the receiving app open the content URI, and NewTask is required
        // because the activity is started from the application context, not from an activity.
        intent.AddFlags(ActivityFlags.GrantReadUriPermission);
        intent.AddFlags(ActivityFlags.NewTask);
        Android.App.Application.Context.StartActivity(intent);

    }

    string GetFileUri(string filePath)
    {
        return "file://" + filePath;
    }



}
