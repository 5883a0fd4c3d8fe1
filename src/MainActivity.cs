/*
 * Android launcher activity hosting the MAUI app; SingleTop reuses the top instance, and the
 * listed configuration changes skip the usual activity restart.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace RalteBex;

[Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, LaunchMode = LaunchMode.SingleTop, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density)]
public class MainActivity : MauiAppCompatActivity
{
}
