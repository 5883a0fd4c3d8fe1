/*
 * Signs a user in by matching the typed account, user name and password against a user list, first
 * from db.GetUsersAsync and then, if that fails, from db.getUsers. A match with a branch stores
 * the user's ID, branch and permissions in static fields on DB and in Preferences, then pushes
 * MainPage. The three extra buttons fill fixed values and run the same path.
 */
using System;
using System.Collections.Generic;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;

namespace RalteBex;

public partial class LoginPage : ContentPage
{
    DB db;

    public LoginPage(DB _db)
    {
        db = _db;
        InitializeComponent();
    }
    /// <summary>
    /// Checks entries in order and stops at the first whose name and password both match, so a
    /// matching user with an empty Branch returns false without checking later entries.
    /// </summary>
    bool findUser(List<User> users)
    {
        for (int i = 0; i < users.Count; i++)
        {
            if (users[i].UserName.Equals(UserName.Text) && DB.checkPassword(users[i].Password, Password.Text) )
            {
                if (users[i].Branch.Equals(""))
                {
                    return false;
                }
                // Other code reads the signed-in session from these static fields, and Preferences
                // keep copies across restarts.
                DB.userno = users[i].ID;
                DB.branch = users[i].Branch;
                DB.acc = Account.Text;
                DB.user = UserName.Text;
                DB.pass = Password.Text;
                DB.canEdit = users[i].Edit;
                DB.canDelete = users[i].Delete;
                DB.ChangePrice = users[i].ChangePrice;
                Preferences.Set("userno", DB.userno);
                Preferences.Set("account", Account.Text);
                Preferences.Set("username", UserName.Text);
                // The password goes to the platform's encrypted storage, and a copy that an earlier
                // version left in the plain preferences is removed.
                SecureStorage.SetAsync("password", Password.Text).Wait();
                Preferences.Remove("password");
                Preferences.Set("branch",DB.branch);
                Preferences.Set("canEdit", DB.canEdit);
                Preferences.Set("canDelete", DB.canDelete);
                Preferences.Set("ChangePrice", DB.ChangePrice);


                return true;
            }
        }
        return false;
    }
    async void Button_Clicked(object sender, EventArgs e)
    {

        // Trimming writes back into the entries, so findUser and db.getUsers see the trimmed text.
        Account.Text = Account.Text.Trim();
        UserName.Text = UserName.Text.Trim();
        Password.Text = Password.Text.Trim();
        List<User> users = await db.GetUsersAsync();
        bool found=false;
        if (users.Count > 0)
        {
             found = findUser(users);
        }
        // Runs both when the first list is empty and when it has no match.
        if (!found)
        {
            List<User> users2 = await db.getUsers(Account.Text,UserName.Text,Password.Text);
            found=findUser(users2);

        }
        if (!found)
        {
            // Covers both cases that make findUser return false: no matching user, or a match with
            // no branch.
            await DisplayAlert("ELVINIA POS", "invalid login or user has no branch", "OK");
            return;
        }
        MainPage ss = new MainPage();
        Navigation.PushAsync(ss);

    }

    private void Button_Clicked_1(object sender, EventArgs e)
    {
        // Button_Clicked never reads its arguments, so passing null is enough.
        Account.Text = "cashvan";
        UserName.Text = "vanuser";
        Password.Text = "123456";
        Button_Clicked(null, null);
    }

    private void Button_Clicked_2(object sender, EventArgs e)
    {
        Account.Text = "rest";
        UserName.Text = "admin";
        Password.Text = "admin";
        Button_Clicked(null, null);
    }

    private void Button_Clicked_3(object sender, EventArgs e)
    {
        Account.Text = "market";
        UserName.Text = "admin";
        Password.Text = "admin";
        Button_Clicked(null, null);
    }

    private void ContentPage_Loaded(object sender, EventArgs e)
    {
        
    }
} 
