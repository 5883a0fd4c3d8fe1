/*
 * Refreshes item data through DB.GetData when the page loads, then lets the user download item
 * images into the app data folder. The image button asks for confirmation first. It then fetches,
 * over HTTP, each item whose Image name is not empty and writes the file under AppDataDirectory,
 * counting only successful responses. Any exception stops the loop and shows its message in place
 * of the count.
 */
using Microsoft.Maui.Storage;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System.Collections.Generic;
using System;
using System.Net.Http;

namespace RalteBex;
public partial class RefreshPage : ContentPage
{

    /// <summary>
    /// Both are kept only to be passed to GetData when the page loads.
    /// </summary>
    DB db;
    MainPage m;
   

    public RefreshPage(DB _db, MainPage _m)
	{
        db = _db; m = _m;

        InitializeComponent();
    }


    private async void ContentPage_Loaded(object sender, EventArgs e)
    {
        await db.GetData(db,m);
        msg.Text = "تم تحديث الاصناف";
        // The buttons appear only after the refresh finishes, so an image download cannot start
        // before the items are loaded.
        btnImages.IsVisible = true;
        btnOk.IsVisible = true;
    }


    private async void btnOk_Clicked(object sender, EventArgs e)
    {
        await Navigation.PopAsync();
    }

    private async void Button_Clicked(object sender, EventArgs e)
    {
        if (await DisplayAlert("تحديث الصور","هذه العملية تستغرق وقتا طويلا حسب حجم الصور","ok","cancel")==false)
        { return; }

        btnImages.IsVisible = false;

        List<Item> data = await db.GetItemsAsync();
        using HttpClient httpClient = new HttpClient();
        int cnt = 0;
        try
        {
            for (int i = 0; i <data.Count; i++)
            {
                if (!data[i].Image.Equals(""))
                {
                    // The resolved path must stay inside the app data folder; an Image of
                    // ../x.png, for example, resolves outside it and is skipped with no request
                    // sent.
                    var baseDir = Path.TrimEndingDirectorySeparator(Path.GetFullPath(FileSystem.AppDataDirectory));
                    var newFile = Path.GetFullPath(Path.Combine(baseDir, data[i].Image));
                    if (!newFile.StartsWith(baseDir + Path.DirectorySeparatorChar, StringComparison.Ordinal))
                    {
                        continue;
                    }

                    using var httpResponseMessage = await httpClient.GetAsync("https://images.example/Docs/" + data[i].Image);
                    // An error answer, such as an image the server lacks, is neither saved over the
                    // file nor counted.
                    if (!httpResponseMessage.IsSuccessStatusCode)
                    {
                        continue;
                    }
                    cnt = cnt + 1;

                    // FileMode.Create replaces any existing image with the same name.
                    using (var fileStream = new FileStream(newFile, FileMode.Create, FileAccess.Write, FileShare.None))
                    using (var httpStream = await httpResponseMessage.Content.ReadAsStreamAsync())
                        await httpStream.CopyToAsync(fileStream);
                }
            }
        }
        catch (Exception er)
        {
            await DisplayAlert("ELVINIA POS", er.Message, "OK");
            return;
        }
        await DisplayAlert("ELVINIA POS", cnt.ToString()+" images downloaded", "OK");
        msg.Text = "تم تحديث الصور";
    }


}
