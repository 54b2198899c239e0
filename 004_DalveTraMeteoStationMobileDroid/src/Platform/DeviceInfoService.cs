/*
 * Reports platform, OS, device and app-version facts to shared code, mostly read from Android's
 * Build class or from values Setup holds. It also offers a repeating timer on the main thread.
 * Version values are read once, in the static constructor, from the assembly that contains App.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Util;
using DalveTra.MeteoStation.Mobile.Platform;
using System;
using System.Reflection;

namespace DalveTra.MeteoStation.Mobile.Droid.Platform
{
    public class DeviceInfoService : IDeviceInfoService
    {
        private const string platform = "Android";

        private static readonly string applicationVersion;
        private static readonly long applicationVersionCode;

        static DeviceInfoService()
        {
            var version = typeof(App).GetTypeInfo().Assembly.GetName().Version;
            applicationVersion = version.ToString();
            applicationVersionCode = version.Build;
        }

        public string Platform => platform;

        public string OSName => Build.VERSION.SdkInt.ToString();

        public string OSVersion => Build.VERSION.Release;

        public string DeviceModel => Build.Model;

        public float ScreenDensity
        {
            get
            {
                // A density held in Setup wins; zero means it is not known yet, so the default
                // display's metrics are queried instead.
                if (Setup.DisplayDensity != 0f)
                {
                    return Setup.DisplayDensity;
                }
                var windowManager = Application.Context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>();
                var metrics = new DisplayMetrics();
                windowManager.DefaultDisplay.GetMetrics(metrics);
                return metrics.Density;
            }
        }

        public float ScreenHeight => Setup.DisplayHeight;

        public float ScreenWidth => Setup.DisplayWidth;

        public string ApplicationVersion => applicationVersion;

        public long ApplicationVersionCode => applicationVersionCode;

        public bool SupportsSafeArea => false;

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            var handler = new Handler(Android.OS.Looper.MainLooper);

            // Each tick runs the callback on the main looper. When the callback returns true, a
            // fresh handler schedules the next interval, so the timer stops the first time it
            // returns false. The finished handler is then disposed.
            handler.PostDelayed(() => {
                if (callback())
                {
                    StartTimer(interval, callback);
                }
                handler.Dispose();
                handler = null;
            }, (long)interval.TotalMilliseconds);
        }
    }
}
