using System;
using Android.App;
using Android.Runtime;
using Microsoft.Maui;
using Microsoft.Maui.Hosting;

namespace DalveTra.MeteoStation.Mobile.Droid
{
    /// <summary>
    /// The process's application object: Android creates it before any activity, and it builds the
    /// MAUI app.
    /// </summary>
    [Application]
    public class MainApplication : MauiApplication
    {
        public MainApplication(IntPtr handle, JniHandleOwnership ownership)
            : base(handle, ownership)
        {
        }

        public override void OnCreate()
        {
            // The platform services are registered before the MAUI app (and its first page) asks
            // for them.
            Platform.Setup.RegisterPlatformServices();
            base.OnCreate();
        }

        protected override MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();
    }
}
