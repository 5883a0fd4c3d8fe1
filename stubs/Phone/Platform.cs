// Stand-in for the tablet and MAUI's Android backend (see Program.cs): the UI loop with its
// dispatcher and timers, the handlers that complete navigation, and the Essentials that Android
// supplies (Preferences, SecureStorage, files folder, network state, browser), and the view capture.
using System.Collections.Concurrent;
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Media;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace Phone;

/// <summary>The one UI thread: posted work, timers, and a count of the app's running async void handlers.</summary>
class Loop : SynchronizationContext, IDispatcherProvider, IDispatcher
{
    readonly BlockingCollection<Action> queue = new();
    readonly List<(DateTime due, Action action)> delayed = new();
    readonly Thread thread = Thread.CurrentThread;
    int operations;

    public Func<bool> Waiting = () => false;

    public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));
    public override void Send(SendOrPostCallback d, object state) => d(state);
    public override void OperationStarted() => Interlocked.Increment(ref operations);
    public override void OperationCompleted() => Interlocked.Decrement(ref operations);

    public IDispatcher GetForCurrentThread() => this;
    public bool IsDispatchRequired => Thread.CurrentThread != thread;
    public bool Dispatch(Action action) { queue.Add(action); return true; }
    public bool DispatchDelayed(TimeSpan delay, Action action) { lock (delayed) delayed.Add((DateTime.UtcNow + delay, action)); return true; }
    public IDispatcherTimer CreateTimer() => new Timer(this);

    /// <summary>Runs posted work and due timers until the app waits for the user (or for the given time).</summary>
    public void Run(TimeSpan? atLeast = null)
    {
        var start = DateTime.UtcNow;
        var quiet = DateTime.MinValue;
        while (true)
        {
            Action due = null;
            lock (delayed)
            {
                int i = delayed.FindIndex(d => d.due <= DateTime.UtcNow);
                if (i >= 0) { due = delayed[i].action; delayed.RemoveAt(i); }
            }
            if (due != null || queue.TryTake(out due, 20))
            {
                Execute(due);
                quiet = DateTime.MinValue;
                continue;
            }
            var now = DateTime.UtcNow;
            if (atLeast != null ? now - start >= atLeast : (operations <= 0 || Waiting()) || now - start > TimeSpan.FromSeconds(60))
            {
                if (quiet == DateTime.MinValue) quiet = now;
                else if (now - quiet > TimeSpan.FromMilliseconds(100)) return;
            }
        }
    }

    public static void Execute(Action action)
    {
        try { action(); }
        catch (Exception e) { Console.WriteLine(">> app error: " + e.GetType().Name + ": " + e.Message); }
    }

    class Timer : IDispatcherTimer
    {
        readonly Loop loop;
        int generation;
        public Timer(Loop loop) => this.loop = loop;
        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; } = true;
        public bool IsRunning { get; private set; }
        public event EventHandler Tick;
        public void Start() { IsRunning = true; Schedule(++generation); }
        public void Stop() { IsRunning = false; generation++; }
        void Schedule(int g) => loop.DispatchDelayed(Interval, () =>
        {
            if (!IsRunning || g != generation) return;
            if (IsRepeating) Schedule(g); else IsRunning = false;
            Tick?.Invoke(this, EventArgs.Empty);
        });
    }
}

/// <summary>The handler that the backend gives the app, its window and its pages: navigation completes at once.</summary>
class Handler : IViewHandler
{
    public Handler(IMauiContext context) => MauiContext = context;
    public IMauiContext MauiContext { get; private set; }
    public IElement VirtualView { get; private set; }
    IView IViewHandler.VirtualView => VirtualView as IView;
    public object PlatformView => this;
    public object ContainerView => null;
    public bool HasContainer { get; set; }
    public void SetMauiContext(IMauiContext mauiContext) => MauiContext = mauiContext;
    public void SetVirtualView(IElement view) => VirtualView = view;
    /// <summary>
    /// Property changes reach no native view and every measure gives Size.Zero, unlike a real MAUI
    /// handler, which maps each property to its platform view and measures it.
    /// </summary>
    public void UpdateValue(string property) { }
    public void DisconnectHandler() { }
    public Size GetDesiredSize(double widthConstraint, double heightConstraint) => Size.Zero;
    public void PlatformArrange(Rect frame) { }

    public void Invoke(string command, object args = null)
    {
        // As a platform does, a focus request is answered: the view takes the focus.
        if (args is FocusRequest focus)
            focus.TrySetResult(true);
        if (command == "RequestNavigation" && args is NavigationRequest request)
        {
            foreach (var page in request.NavigationStack.OfType<Element>())
                foreach (var view in page.GetVisualTreeDescendants().OfType<Element>())
                    Attach(view, MauiContext);
            ((IStackNavigation)VirtualView).NavigationFinished(request.NavigationStack);
            // As on Android, a covered page's view leaves the window and comes back when uncovered.
            foreach (var page in request.NavigationStack.OfType<VisualElement>())
                typeof(VisualElement).GetMethod(page == request.NavigationStack[^1] ? "SendLoaded" : "SendUnloaded",
                    BindingFlags.Instance | BindingFlags.NonPublic, new[] { typeof(bool) }).Invoke(page, new object[] { false });
        }
    }

    public static void Attach(Element element, IMauiContext context)
    {
        if (element.Handler == null)
            element.Handler = new Handler(context);
    }
}

/// <summary>SharedPreferences: kept in a file in the data folder, so a restart keeps them.</summary>
class PreferencesFile : IPreferences
{
    readonly string path;
    readonly Dictionary<string, string> values;

    public PreferencesFile(string folder, string file = "shared_prefs.json")
    {
        path = Path.Combine(folder, file);
        values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new();
    }

    /// <summary>
    /// The sharedName argument is ignored in every member here, so all names share one store,
    /// unlike MAUI's Preferences, which keeps a separate store for each shared name.
    /// </summary>
    public bool ContainsKey(string key, string sharedName = null) => values.ContainsKey(key);
    public void Remove(string key, string sharedName = null) { values.Remove(key); Save(); }
    public void Clear(string sharedName = null) { values.Clear(); Save(); }

    public void Set<T>(string key, T value, string sharedName = null)
    {
        values[key] = Convert.ToString(value, CultureInfo.InvariantCulture);
        Save();
    }

    /// <summary>A value stored as another type fails as it does on Android.</summary>
    public T Get<T>(string key, T defaultValue, string sharedName = null) =>
        values.TryGetValue(key, out var v) ? (T)Convert.ChangeType(v, typeof(T), CultureInfo.InvariantCulture) : defaultValue;

    void Save() => File.WriteAllText(path, JsonSerializer.Serialize(values));
}

/// <summary>SecureStorage, which Android encrypts with a Keystore key: here a file of its own beside the preferences.</summary>
class SecureFile : ISecureStorage
{
    readonly PreferencesFile file;
    public SecureFile(string folder) => file = new PreferencesFile(folder, "secure_prefs.json");
    public Task<string> GetAsync(string key) => Task.FromResult(file.Get<string>(key, null));
    public Task SetAsync(string key, string value) { file.Set(key, value); return Task.CompletedTask; }
    public bool Remove(string key) { bool had = file.ContainsKey(key); file.Remove(key); return had; }
    public void RemoveAll() => file.Clear();
}

class Files : IFileSystem
{
    public Files(string folder) => AppDataDirectory = folder;
    public string AppDataDirectory { get; }
    public string CacheDirectory => Directory.CreateDirectory(Path.Combine(AppDataDirectory, "cache")).FullName;
    /// <summary>
    /// Every package file counts as absent, and opening one throws at once, whereas MAUI on Android
    /// reads the assets bundled in the app package.
    /// </summary>
    public Task<Stream> OpenAppPackageFileAsync(string filename) => throw new FileNotFoundException(filename);
    public Task<bool> AppPackageFileExistsAsync(string filename) => Task.FromResult(false);
}

class Network : IConnectivity
{
    public bool On = true;
    public IEnumerable<ConnectionProfile> ConnectionProfiles => On ? new[] { ConnectionProfile.WiFi } : Array.Empty<ConnectionProfile>();
    public NetworkAccess NetworkAccess => On ? NetworkAccess.Internet : NetworkAccess.None;
    /// <summary>
    /// Handlers are dropped and the event is never raised, even when On changes, whereas MAUI's
    /// Connectivity raises it when the network state changes.
    /// </summary>
    public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged { add { } remove { } }
}

class BrowserApp : IBrowser
{
    /// <summary>
    /// Nothing is launched: the URI is printed and true is returned whatever the options, whereas
    /// MAUI's Browser opens the URI in a browser.
    /// </summary>
    public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options)
    {
        Console.WriteLine(">> browser opens " + uri);
        return Task.FromResult(true);
    }
}

/// <summary>The renderer stand-in: a capture is a fixed blank PNG.</summary>
class Capture : IScreenshotResult
{
    static readonly byte[] Blank = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC");
    public int Width => 1;
    public int Height => 1;

    public static Task<IScreenshotResult> Of(object platformView) => Task.FromResult<IScreenshotResult>(new Capture());

    /// <summary>
    /// Format and quality are ignored here, so every request gets the same bytes.
    /// </summary>
    public Task<Stream> OpenReadAsync(ScreenshotFormat format = ScreenshotFormat.Png, int quality = 100) =>
        Task.FromResult<Stream>(new MemoryStream(Blank));

    public Task CopyToAsync(Stream destination, ScreenshotFormat format = ScreenshotFormat.Png, int quality = 100) =>
        destination.WriteAsync(Blank).AsTask();
}

/// <summary>Android's named font sizes, in sp.</summary>
class FontSizes : Microsoft.Maui.Controls.Internals.IFontNamedSizeService
{
    public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
    {
        NamedSize.Micro => 10,
        NamedSize.Small => 14,
        NamedSize.Medium => 17,
        NamedSize.Large => 22,
        NamedSize.Caption => 12,
        NamedSize.Title => 24,
        NamedSize.Header => 96,
        _ => 14,
    };
}
