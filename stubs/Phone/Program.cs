// Stand-in for the tablet and MAUI's Android backend. It starts the app as Android does
// (MainApplication.OnCreate, then the MainLauncher activity), plays the platform (Platform.cs),
// prints the screen as text after each command and takes typed touches, one a line:
//   tap NAME|CAPTION, type NAME TEXT, enter NAME, toggle NAME, pick NAME INDEX|TEXT,
//   answer BUTTON|TEXT, back, wait SECONDS, network on|off, quit
// Usage: dotnet run --project stubs/Phone -- <data folder>   (a fresh folder is a fresh install)
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Android.App;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Media;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace Phone;

record Dialog(string Title, string Message, string[] Buttons, bool Prompt, Action<string> Answer);

static class Program
{
    static string data;
    static Loop loop;
    static Window window;
    static readonly Network network = new();
    static readonly List<Dialog> dialogs = new();

    static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: Phone <data folder>");
            return 2;
        }
        Console.OutputEncoding = Encoding.UTF8;
        data = Directory.CreateDirectory(args[0]).FullName;
        loop = new Loop { Waiting = () => dialogs.Count > 0 };
        SynchronizationContext.SetSynchronizationContext(loop);
        DispatcherProvider.SetCurrent(loop);
        SetDefault(typeof(Preferences), "SetDefault", new PreferencesFile(data));
        SetDefault(typeof(SecureStorage), "SetDefault", new SecureFile(data));
        SetDefault(typeof(FileSystem), "SetCurrent", new Files(data));
        SetDefault(typeof(Connectivity), "SetCurrent", network);
        SetDefault(typeof(Browser), "SetDefault", new BrowserApp());
        Android.Content.Context.Device = ShowIntent;
        DependencyService.Register<Microsoft.Maui.Controls.Internals.IFontNamedSizeService, FontSizes>();

        var context = new MauiContext(Services());
        Microsoft.Maui.MauiAppCompatActivity.ContextFactory = () => context;
        loop.Dispatch(() => Start(context));
        loop.Run();
        Show();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith('#')) continue;
            if (line == "quit") break;
            Console.WriteLine("$ " + line);
            TimeSpan? wait = null;
            if (line.StartsWith("wait ") && double.TryParse(line[5..], out double seconds))
                wait = TimeSpan.FromSeconds(seconds);
            else
                loop.Dispatch(() => Command(line));
            loop.Run(wait);
            Show();
        }
        return 0;
    }

    static void SetDefault(Type essentials, string setter, object implementation) =>
        essentials.GetMethod(setter, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new[] { implementation });

    /// <summary>The backend's own services: dialogs and the view capture.</summary>
    static IServiceProvider Services()
    {
        var services = new ServiceCollection();
        // Unlike Android, which shows the alert at once, this stub queues it; the task finishes
        // only when an answer or back command removes it, and Show prints just the newest dialog.
        services.AddKeyedSingleton<Func<Page, AlertArguments, Task<bool>>>("Microsoft.Maui.Controls.DisplayAlert", (_, _) => (page, a) =>
        {
            var result = new TaskCompletionSource<bool>();
            dialogs.Add(new Dialog(a.Title, a.Message, new[] { a.Accept, a.Cancel }.Where(b => b != null).ToArray(), false, x => result.SetResult(x == a.Accept)));
            return result.Task;
        });
        services.AddKeyedSingleton<Func<Page, PromptArguments, Task<string>>>("Microsoft.Maui.Controls.DisplayPrompt", (_, _) => (page, a) =>
        {
            var result = new TaskCompletionSource<string>();
            dialogs.Add(new Dialog(a.Title, a.Message, new[] { a.Accept, a.Cancel }, true, x => result.SetResult(x == a.Cancel ? null : x)));
            return result.Task;
        });
        services.AddKeyedSingleton<Func<Page, ActionSheetArguments, Task<string>>>("Microsoft.Maui.Controls.DisplayActionSheet", (_, _) => (page, a) =>
        {
            var result = new TaskCompletionSource<string>();
            dialogs.Add(new Dialog(a.Title, "", a.Buttons.Append(a.Destruction).Append(a.Cancel).Where(b => b != null).ToArray(), false, x => result.SetResult(x)));
            return result.Task;
        });
        services.AddKeyedSingleton<Func<object, Task<IScreenshotResult>>>("Microsoft.Maui.ViewCapture", (_, _) => Capture.Of);
        return services.BuildServiceProvider();
    }

    /// <summary>What Android does at launch: the application class, then the launcher activity.</summary>
    static void Start(IMauiContext context)
    {
        var app = Assembly.Load("RalteBex");
        var applicationType = app.GetTypes().Single(t => t.GetCustomAttribute<ApplicationAttribute>() != null);
        var application = (MauiApplication)Activator.CreateInstance(applicationType, IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer);
        // Android reads the package name from the manifest; this stub takes it from the assembly's
        // ApplicationId metadata, and Single throws if that entry is missing or repeated.
        application.PackageName = app.GetCustomAttributes<AssemblyMetadataAttribute>().Single(a => a.Key == "ApplicationId").Value;
        // On Android FilesDir is a files folder inside the app's data directory; this stub uses
        // the data folder itself, so a content URI path under /files/ maps straight onto it.
        application.FilesDir = new Java.IO.File(data);
        application.OnCreate();
        Handler.Attach((Element)application.Application, context);

        var activityType = app.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
        var activity = (MauiAppCompatActivity)Activator.CreateInstance(activityType);
        activity.OnCreate(null);
        window = (Window)activity.Window;
        Handler.Attach(window, context);
        Handler.Attach(window.Page, context);
        foreach (var page in window.Page.Navigation.NavigationStack)
            Handler.Attach(page, context);
    }

    static Page Top => window?.Page is NavigationPage nav ? nav.CurrentPage : window?.Page;

    /// <summary>Android's viewer for an intent: its action, URI and type, and the file's text where it is text.</summary>
    static void ShowIntent(Android.Content.Intent intent)
    {
        Console.WriteLine(">> intent " + intent);
        var uri = intent.Data;
        if (uri == null || !uri.Path.StartsWith("/files/")) return;
        var file = Path.Combine(data, uri.Path["/files/".Length..]);
        if (!File.Exists(file)) { Console.WriteLine(">> viewer: no such file " + file); return; }
        var bytes = File.ReadAllBytes(file);
        try
        {
            if (bytes.Contains((byte)0)) throw new DecoderFallbackException();
            Console.WriteLine(">> viewer shows:\n" + new UTF8Encoding(false, true).GetString(bytes));
        }
        catch (DecoderFallbackException)
        {
            Console.WriteLine($">> viewer shows {Path.GetFileName(file)}: {bytes.Length} bytes, not text");
        }
    }

    // ---- the screen ----

    static Dictionary<Element, string> Names(Page page)
    {
        var names = new Dictionary<Element, string>();
        for (var t = page.GetType(); t != null && t != typeof(Page); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                if (f.GetValue(page) is Element e && !names.ContainsKey(e))
                    names[e] = f.Name;
        return names;
    }

    static IEnumerable<Element> Visible(Element e)
    {
        if (e is VisualElement v && !v.IsVisible) yield break;
        yield return e;
        if (e is ListView) yield break;
        foreach (var c in ((IVisualTreeElement)e).GetVisualChildren().OfType<Element>())
            foreach (var d in Visible(c))
                yield return d;
    }

    static string Name(Element e, Dictionary<Element, string> names) =>
        names.TryGetValue(e, out var n) ? n : string.IsNullOrEmpty(e.StyleId) ? "" : e.StyleId;

    static IEnumerable<Cell> Rows(ListView lv) => ((ITemplatedItemsView<Cell>)lv).TemplatedItems;

    static string RowText(Cell cell) => cell is ViewCell vc
        ? string.Join(" | ", Visible(vc.View).OfType<Label>().Select(l => l.Text).Where(t => !string.IsNullOrEmpty(t)))
        : cell.ToString();

    static void Show()
    {
        var sb = new StringBuilder();
        var page = Top;
        sb.AppendLine($"== {page?.Title} [{page?.GetType().Name}]");
        if (dialogs.Count > 0)
        {
            var d = dialogs[^1];
            sb.AppendLine($"** {(d.Prompt ? "prompt" : "dialog")}: {d.Title} | {d.Message} | buttons: {string.Join(", ", d.Buttons)}");
        }
        if (page != null)
        {
            var names = Names(page);
            foreach (var e in Visible(page).Skip(1))
            {
                string name = Name(e, names), line = e switch
                {
                    Button b => $"button {name}: {b.Text}{(b.IsEnabled ? "" : " (disabled)")}",
                    ImageButton ib => $"tile {name}: {ib.Source}{(ib.IsEnabled ? "" : " (disabled)")}",
                    Label l when !string.IsNullOrEmpty(l.Text) || name != "" => $"label {name}: {l.Text}",
                    Entry en => $"entry {name}: [{en.Text}]{(string.IsNullOrEmpty(en.Placeholder) ? "" : " (" + en.Placeholder + ")")}",
                    Editor ed => $"editor {name}: [{ed.Text}]",
                    Switch s => $"switch {name}: {(s.IsToggled ? "on" : "off")}",
                    Stepper st => $"stepper {name}: {st.Value}",
                    Picker p => $"picker {name}: {(p.SelectedIndex >= 0 ? p.Items[p.SelectedIndex] : "-")} of {{{string.Join(" / ", p.Items)}}}",
                    WebView w => $"webview {name}: " + (w.Source is HtmlWebViewSource h ? Regex.Replace(h.Html ?? "", @"\s+", " ") : (w.Source as UrlWebViewSource)?.Url),
                    ListView lv => $"list {name}:" + string.Concat(Rows(lv).Select((c, i) => $"\n  [{i}] {RowText(c)}")),
                    _ => null,
                };
                if (line != null) sb.AppendLine(line);
            }
        }
        Console.Write(sb.ToString());
        Console.Out.Flush();
    }

    // ---- touches ----

    static void Command(string line)
    {
        var parts = line.Split(' ', 3);
        string verb = parts[0], target = parts.Length > 1 ? parts[1] : "", rest = parts.Length > 2 ? parts[2] : "";
        var page = Top;
        var names = Names(page);
        var views = Visible(page).ToList();
        Element Find(string n) => views.FirstOrDefault(e => Name(e, names) == n);
        switch (verb)
        {
            case "answer":
                if (dialogs.Count == 0) { Console.WriteLine(">> no dialog open"); return; }
                var d = dialogs[^1];
                string answer = line.Substring(7);
                if (!d.Prompt && !d.Buttons.Contains(answer)) { Console.WriteLine(">> no such button: " + answer); return; }
                dialogs.RemoveAt(dialogs.Count - 1);
                d.Answer(answer);
                return;
            case "network":
                network.On = target == "on";
                return;
            case "back":
                if (dialogs.Count > 0) { var top = dialogs[^1]; dialogs.RemoveAt(dialogs.Count - 1); top.Answer(top.Buttons[^1]); return; }
                // Unlike Android, where back on the first page leaves the app, this stub only
                // calls PopAsync and keeps running.
                page.Navigation.PopAsync();
                return;
        }
        if (dialogs.Count > 0) { Console.WriteLine(">> a dialog is open: answer it first"); return; }
        string caption = line.Substring(verb.Length).Trim();
        var view = Find(target);
        switch (verb)
        {
            case "tap":
                var button = (view as VisualElement) ?? views.OfType<Button>().FirstOrDefault(b => b.Text?.Trim() == caption);
                if (button is Button b2 && b2.IsEnabled) b2.SendClicked();
                else if (button is ImageButton ib && ib.IsEnabled) ib.SendClicked();
                else Console.WriteLine(">> nothing to tap: " + caption);
                return;
            case "type":
                // A real keyboard changes the text one key at a time, raising TextChanged for
                // each; this stub sets the whole text at once, so handlers see a single change.
                if (view is InputView input && input.IsEnabled) input.Text = rest;
                else Console.WriteLine(">> no entry " + target);
                return;
            case "enter":
                if (view is Entry entry && entry.IsEnabled) entry.SendCompleted();
                else Console.WriteLine(">> no entry " + target);
                return;
            case "toggle":
                // Unlike a real Switch, which ignores touches while disabled, this stub toggles it
                // whatever IsEnabled is.
                if (view is Switch sw) sw.IsToggled = !sw.IsToggled;
                else Console.WriteLine(">> no switch " + target);
                return;
            case "pick":
                Pick(view, target, rest);
                return;
        }
        Console.WriteLine(">> unknown command: " + line);
    }

    static void Pick(Element view, string target, string choice)
    {
        bool byIndex = int.TryParse(choice, out int index);
        switch (view)
        {
            case Picker p:
                // Unlike a real Picker, this does not check IsEnabled; a text that is not among
                // the items gives IndexOf -1, which clears the selection.
                p.SelectedIndex = byIndex ? index : p.Items.IndexOf(choice);
                return;
            case ListView lv:
                var rows = Rows(lv).ToList();
                var row = byIndex ? rows.ElementAtOrDefault(index) : rows.FirstOrDefault(r => RowText(r).Contains(choice));
                if (row == null) { Console.WriteLine(">> no row " + choice); return; }
                // A real tap on a row raises ItemTapped as well as ItemSelected; setting
                // SelectedItem here raises only the selection, and only when the item changes.
                lv.SelectedItem = row.BindingContext;
                return;
            case Layout tiles:
                var tile = byIndex ? tiles.Children.ElementAtOrDefault(index) as Element
                    : tiles.Children.OfType<Element>().FirstOrDefault(t => Visible(t).OfType<Button>().Any(b => b.Text?.Contains(choice) == true));
                switch (tile == null ? null : Visible(tile).FirstOrDefault(e => e is ImageButton || e is Button))
                {
                    case ImageButton ib: ib.SendClicked(); return;
                    case Button b: b.SendClicked(); return;
                }
                Console.WriteLine(">> no tile " + choice);
                return;
        }
        Console.WriteLine(">> nothing to pick in " + target);
    }
}
