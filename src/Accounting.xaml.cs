/*
 * Shows the accounting page in a web view, passing the stored account, the username and DB.pass to
 * the portal address as query parameters.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;

namespace RalteBex
{
    public partial class Accounting : ContentPage
    {
        public Accounting()
        {
            InitializeComponent();
            // Each value is URL-escaped, and a null becomes an empty string.
            webview.Source = $"https://gcc.pos-portal.example/?db={Uri.EscapeDataString(Preferences.Get("account", "") ?? "")}&user={Uri.EscapeDataString(Preferences.Get("username", "") ?? "")}&pass={Uri.EscapeDataString(DB.pass ?? "")}";
        }
    }
}
