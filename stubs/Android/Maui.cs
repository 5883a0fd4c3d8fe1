// Stand-in for MAUI's Android backend: the application and activity base classes that
// MainApplication and MainActivity derive from. Android creates the application, calls OnCreate,
// then creates the launcher activity; here whatever plays the device (stubs/Phone) does.
using System;
using System.Linq;
using Android.OS;
using Android.Runtime;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Hosting;

namespace Microsoft.Maui
{
    public abstract class MauiApplication : Android.App.Application, IPlatformApplication
    {
        protected MauiApplication(IntPtr handle, JniHandleOwnership ownership)
        {
        }

        public static MauiApplication Current { get; private set; } = null!;

        public IServiceProvider Services { get; private set; } = null!;

        public IApplication Application { get; private set; } = null!;

        protected abstract MauiApp CreateMauiApp();

        /// <summary>Builds the app's MauiApp, runs its initialise services and creates its IApplication.</summary>
        public override void OnCreate()
        {
            base.OnCreate();
            Current = this;
            IPlatformApplication.Current = this;
            MauiApp app = CreateMauiApp();
            Services = app.Services;
            foreach (var service in Services.GetServices<IMauiInitializeService>())
                service.Initialize(Services);
            Application = Services.GetRequiredService<IApplication>();
        }
    }

    public class MauiAppCompatActivity
    {
        /// <summary>Makes the context for a window; the backend that draws it supplies it.</summary>
        public static Func<IMauiContext>? ContextFactory { get; set; }

        public IWindow? Window { get; private set; }

        /// <summary>Asks the running application for its window, as MAUI's activity does.</summary>
        public virtual void OnCreate(Bundle? savedInstanceState)
        {
            IMauiContext context = ContextFactory!.Invoke();
            Window = MauiApplication.Current.Application.CreateWindow(new ActivationState(context));
        }
    }
}
