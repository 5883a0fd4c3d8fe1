// Stand-in for the tablet and MAUI's Android backend (see Program.cs): the UI loop with its
// dispatcher and timers, the handlers that complete navigation, and the Essentials that Android
// supplies (Preferences, files folder, network state, browser, screenshots).
using System.Collections.Concurrent;
using System.Globalization;
using System.IO.Compression;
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
    public void UpdateValue(string property) { }
    public void DisconnectHandler() { }
    public Size GetDesiredSize(double widthConstraint, double heightConstraint) => Size.Zero;
    public void PlatformArrange(Rect frame) { }

    public void Invoke(string command, object args = null)
    {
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

    public PreferencesFile(string folder)
    {
        path = Path.Combine(folder, "shared_prefs.json");
        values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new();
    }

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

class Files : IFileSystem
{
    public Files(string folder) => AppDataDirectory = folder;
    public string AppDataDirectory { get; }
    public string CacheDirectory => Directory.CreateDirectory(Path.Combine(AppDataDirectory, "cache")).FullName;
    public Task<Stream> OpenAppPackageFileAsync(string filename) => throw new FileNotFoundException(filename);
    public Task<bool> AppPackageFileExistsAsync(string filename) => Task.FromResult(false);
}

class Network : IConnectivity
{
    public bool On = true;
    public IEnumerable<ConnectionProfile> ConnectionProfiles => On ? new[] { ConnectionProfile.WiFi } : Array.Empty<ConnectionProfile>();
    public NetworkAccess NetworkAccess => On ? NetworkAccess.Internet : NetworkAccess.None;
    public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged { add { } remove { } }
}

class BrowserApp : IBrowser
{
    public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options)
    {
        Console.WriteLine(">> browser opens " + uri);
        return Task.FromResult(true);
    }
}

/// <summary>The renderer stand-in: a capture is a blank white PNG of the view's size.</summary>
class Capture : IScreenshot, IScreenshotResult
{
    public Capture(int width = 384, int height = 640) { Width = width; Height = height; }
    public int Width { get; }
    public int Height { get; }
    public bool IsCaptureSupported => true;
    public Task<IScreenshotResult> CaptureAsync() => Task.FromResult<IScreenshotResult>(new Capture());

    public static Task<IScreenshotResult> Of(object platformView)
    {
        var view = (platformView as Handler)?.VirtualView as VisualElement;
        int w = view?.Width > 0 ? (int)view.Width : 384, h = view?.Height > 0 ? (int)view.Height : 640;
        return Task.FromResult<IScreenshotResult>(new Capture(w, h));
    }

    public Task<Stream> OpenReadAsync(ScreenshotFormat format = ScreenshotFormat.Png, int quality = 100)
    {
        var stream = new MemoryStream();
        Write(stream);
        stream.Position = 0;
        return Task.FromResult<Stream>(stream);
    }

    public Task CopyToAsync(Stream destination, ScreenshotFormat format = ScreenshotFormat.Png, int quality = 100)
    {
        Write(destination);
        return Task.CompletedTask;
    }

    void Write(Stream s)
    {
        s.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        var header = new byte[13];
        BitConverter.TryWriteBytes(header.AsSpan(0, 4), System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(Width));
        BitConverter.TryWriteBytes(header.AsSpan(4, 4), System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(Height));
        header[8] = 8; header[9] = 2;
        Chunk(s, "IHDR", header);
        var pixels = new MemoryStream();
        using (var z = new ZLibStream(pixels, CompressionLevel.Optimal, true))
        {
            var row = new byte[1 + Width * 3];
            Array.Fill(row, (byte)255);
            row[0] = 0;
            for (int y = 0; y < Height; y++) z.Write(row);
        }
        Chunk(s, "IDAT", pixels.ToArray());
        Chunk(s, "IEND", Array.Empty<byte>());
    }

    static void Chunk(Stream s, string type, byte[] data)
    {
        var body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
        s.Write(BitConverter.GetBytes(System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(data.Length)));
        s.Write(body);
        uint crc = 0xFFFFFFFF;
        foreach (byte b in body)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
        }
        s.Write(BitConverter.GetBytes(System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(~crc)));
    }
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
