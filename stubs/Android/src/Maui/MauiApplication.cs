// Stand-in for MAUI's Android base class Microsoft.Maui.MauiApplication (the Android build of Microsoft.Maui).
using System;
using Android.Runtime;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Hosting;

namespace Microsoft.Maui
{
    /// <summary>
    /// The Android application class of a MAUI app: when constructed it sets up MAUI's platform
    /// side (<see cref="PlatformStandIns"/>); on create it builds the MauiApp and creates the
    /// app's <see cref="IApplication"/>.
    /// </summary>
    public abstract class MauiApplication : Android.App.Application, IPlatformApplication
    {
        protected MauiApplication(IntPtr handle, JniHandleOwnership ownership)
            : base(handle, ownership)
        {
            // On Android MAUI's platform side is there from the process start.
            PlatformStandIns.Install();
            Current = this;
            IPlatformApplication.Current = this;
        }

        public static MauiApplication Current { get; private set; }

        public IServiceProvider Services { get; protected set; }

        public IApplication Application { get; protected set; }

        protected abstract MauiApp CreateMauiApp();

        public override void OnCreate()
        {
            var mauiApp = CreateMauiApp();
            Services = mauiApp.Services;
            Application = Services.GetRequiredService<IApplication>();

            // As on Android the application gets its handler; animations find their manager in
            // its context.
            var handler = new StandInApplicationHandler();
            handler.SetMauiContext(new MauiContext(new StandInServices(Services)));
            handler.SetVirtualView(Application);
            Application.Handler = handler;
            if (Application is Microsoft.Maui.Controls.Application app)
                app.DescendantAdded += HeadlessWebViews.OnDescendantAdded;

            base.OnCreate();
        }
    }
}
