/*
 * Opens external screens from shared code by starting Android activities, either for an arbitrary
 * URI or for one of the system settings pages mapped from SystemUri.
 */
using Android.App;
using Android.Content;
using DalveTra.MeteoStation.Mobile.Platform;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DalveTra.MeteoStation.Mobile.Droid.Platform
{
    public class Launcher : ILauncher
    {
        public Launcher()
        {
        }

        private static Dictionary<Mobile.Models.SystemUri, string> uris = new Dictionary<Mobile.Models.SystemUri, string>()
        {
            { Mobile.Models.SystemUri.SettingsWiFi, "android.settings.WIFI_SETTINGS" },
            { Mobile.Models.SystemUri.SettingsBluetooth, "android.settings.BLUETOOTH_SETTINGS" },
            { Mobile.Models.SystemUri.SettingsGPS, "android.settings.LOCATION_SOURCE_SETTINGS" }
        };

        public Task Launch(string url)
        {
            var intent = new Intent();
            intent.SetData(Android.Net.Uri.Parse(url));
            // NewTask is needed because the activity is started from the application context
            // rather than from an activity.
            intent.AddFlags(ActivityFlags.NewTask);

            Application.Context.StartActivity(intent);
            return Task.CompletedTask;
        }

        public Task Launch(Mobile.Models.SystemUri uri)
        {
            // A SystemUri value missing from the map throws KeyNotFoundException; the mapped
            // string is an intent action, not a URI.
            var intentUri = uris[uri];

            var intent = new Intent(intentUri);
            intent.AddFlags(ActivityFlags.NewTask);

            Application.Context.StartActivity(intent);
            return Task.CompletedTask;
        }
    }
}
