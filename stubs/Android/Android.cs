// Stand-in for the Android host: the Android API surface that the app's files name (activity and
// application attributes, Context, Intent, Uri, Bundle). Called members only; an intent handed to
// StartActivity goes on to whatever plays the device (stubs/Phone).
using System;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string? Theme { get; set; }
        public bool MainLauncher { get; set; }
        public Android.Content.PM.LaunchMode LaunchMode { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
    }

    public abstract class Application : Android.Content.Context
    {
        /// <summary>The running application, as Android hands it to every caller.</summary>
        public static Android.Content.Context Context { get; protected set; } = null!;

        public virtual void OnCreate()
        {
            Context = this;
        }
    }
}

namespace Android.Content
{
    public abstract class Context
    {
        /// <summary>Whatever plays the device receives the intents that the app starts.</summary>
        public static Action<Intent>? Device { get; set; }

        /// <summary>
        /// PackageName and FilesDir can be set in this stub so the harness can fill them in; on
        /// Android both are read-only and come from the system.
        /// </summary>
        public virtual string? PackageName { get; set; }

        /// <summary>The app's private files folder (what FileSystem.AppDataDirectory is on Android).</summary>
        public virtual Java.IO.File? FilesDir { get; set; }

        /// <summary>
        /// Unlike Android, which throws ActivityNotFoundException when no activity handles the
        /// intent, this stub throws InvalidOperationException, and only when no Device is set; it
        /// never looks at the intent itself.
        /// </summary>
        public virtual void StartActivity(Intent intent)
        {
            if (Device == null)
                throw new InvalidOperationException("No Activity found to handle " + intent);
            Device(intent);
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1,
        NewTask = 0x10000000,
    }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";

        public Intent(string action)
        {
            Action = action;
        }

        public string Action { get; }
        public Android.Net.Uri? Data { get; private set; }
        public string? Type { get; private set; }
        public ActivityFlags Flags { get; private set; }

        public Intent SetDataAndType(Android.Net.Uri? data, string? type)
        {
            Data = data;
            Type = type;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public override string ToString() => $"Intent {{ act={Action} dat={Data} typ={Type} flg=0x{(int)Flags:x} }}";
    }

    public class ClipData
    {
    }
}

namespace Android.Content.PM
{
    public enum LaunchMode
    {
        SingleTop = 1,
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenLayout = 0x100,
        UiMode = 0x200,
        ScreenSize = 0x400,
        SmallestScreenSize = 0x800,
        Density = 0x1000,
    }
}

namespace Android.Net
{
    public class Uri
    {
        public Uri(string scheme, string authority, string path)
        {
            Scheme = scheme;
            Authority = authority;
            Path = path;
        }

        public string Scheme { get; }
        public string Authority { get; }
        public string Path { get; }

        public override string ToString() => $"{Scheme}://{Authority}{Path}";
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
    }
}

namespace Android.Bluetooth
{
    public class BluetoothAdapter
    {
    }
}

namespace Android.Provider
{
    public class ContactsContract
    {
    }
}

namespace Android.Util
{
    public class EventLogTags
    {
    }
}
