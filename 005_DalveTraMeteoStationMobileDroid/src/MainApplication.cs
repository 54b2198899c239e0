using System;
using Android.App;
using Android.Runtime;
using Microsoft.Maui;
using Microsoft.Maui.Hosting;
using DalveTra.MeteoStation.Mobile.Droid.UI;
using DalveTra.MeteoStation.Mobile.UI.Map;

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
            // The map's Android view, which MeteoMapViewHandler creates in the activity.
            MeteoMapViewHandler.PlatformViewFactory = handler => new MeteoMapViewRenderer(Platform.Setup.MainActivity);
            base.OnCreate();
        }

        protected override MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();
    }
}
