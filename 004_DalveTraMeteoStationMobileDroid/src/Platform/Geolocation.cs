/*
 * Tracks the device position through Android's LocationManager for shared code.
 * GetLastKnownLocation picks the best cached fix among enabled providers, optionally GPS only, and
 * registers this object for live updates from each provider it examines. OnLocationChanged then
 * raises LocationChanged for updates from providers that are not filtered out. Subscribed
 * providers are kept in a list so repeated calls do not register twice. Disposal removes all
 * registrations and clears the list.
 */
using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using AndroidX.Core.Location;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Platform;
using System;
using System.Collections.Generic;

namespace DalveTra.MeteoStation.Mobile.Droid.Platform
{
    public class Geolocation : Java.Lang.Object, ILocationListener, IGeolocation
    {
        /// <summary>
        /// Reads the system location setting on each access, separately from the manager captured
        /// in the constructor.
        /// </summary>
        public bool IsEnabled => LocationManagerCompat.IsLocationEnabled(Application.Context.GetSystemService(Context.LocationService) as LocationManager);
        /// <summary>
        /// When true, fixes and update events from any provider other than GPS are ignored.
        /// </summary>
        public bool UseOnlyGps { get; set; }
        public event EventHandler LocationChanged;
        public event EventHandler PermissionGranted;
        public event EventHandler PermissionDenied;

        private LocationManager locationManager;
        /// <summary>
        /// Providers already registered for updates; it is cleared together with RemoveUpdates so
        /// that a later call can register again.
        /// </summary>
        private List<string> providerSubscriptions = new List<string>();

        public Geolocation()
        {
            locationManager = Setup.MainActivity.GetSystemService(Context.LocationService) as LocationManager;
        }

        private void SubscribeForUpdates(string provider)
        {
            if (!providerSubscriptions.Contains(provider))
            {
                providerSubscriptions.Add(provider);
                // The registration is posted to the main thread, whose looper then delivers the
                // callbacks. The provider is marked as subscribed at once, before the post runs.
                Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(() => {
                    locationManager.RequestLocationUpdates(provider, 0, 0, this);
                });
            }
        }

        private void UnsubscribeFromUpdates()
        {
            locationManager.RemoveUpdates(this);
            providerSubscriptions.Clear();
        }

        private bool IsProviderAvoided(string provider)
        {
            return UseOnlyGps && !IsProviderGps(provider);
        }

        private bool IsProviderGps(string provider)
        {
            return provider == LocationManager.GpsProvider;
        }

        /// <summary>
        /// This method is synchronous; it returns null when there is no manager or
        /// no provider has a fix.
        /// </summary>
        public TimestampedItem<LatLngPosition> GetLastKnownLocation()
        {
            if (locationManager != null)
            {
                Location location = null;
                string activeProvider = null;
                foreach (var provider in locationManager!.GetProviders(enabledOnly: true))
                {
                    if (!IsProviderAvoided(provider))
                    {
                        var checkedLocation = locationManager.GetLastKnownLocation(provider);
                        if (checkedLocation != null)
                        {
                            var isBetter = false;
                            if (location == null)
                            {
                                isBetter = true;
                            }
                            else if (checkedLocation.Accuracy < location.Accuracy)
                            {
                                // A later candidate replaces the current pick only if its accuracy
                                // radius is smaller and the pick is at most five minutes newer
                                // than it. For example, a 10 m fix taken 3 minutes before a 50 m
                                // fix wins, but one taken 7 minutes before does not. A candidate
                                // newer than the pick always passes the time test.
                                if (location.Time - checkedLocation.Time <= TimeSpan.FromMinutes(5).TotalMilliseconds)
                                {
                                    isBetter = true;
                                }
                            }

                            if (isBetter)
                            {
                                location = checkedLocation;
                                activeProvider = provider;
                            }
                        }
                        // Every enabled provider that is not avoided gets subscribed, even one
                        // with no cached fix.
                        SubscribeForUpdates(provider);
                    }
                }

                if (location != null)
                {
                    var isGps = IsProviderGps(activeProvider);
                    return new TimestampedItem<LatLngPosition>
                    {
                        TimeStamp = DateTimeOffset.FromUnixTimeMilliseconds(location.Time),
                        Data = new LatLngPosition(location.Latitude, location.Longitude)
                        {
                            IsGps = isGps
                        }
                    };
                }
            }

            return null;
        }

        #region IDisposable Support
        private bool disposedValue = false;

        protected override void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    UnsubscribeFromUpdates();
                }

                disposedValue = true;
            }

            base.Dispose(disposing);
        }

        public new void Dispose()
        {
            Dispose(true);
        }
        #endregion

        public void OnLocationChanged(Location location)
        {
            // The event carries no location; listeners must call GetLastKnownLocation to read it.
            if (!IsProviderAvoided(location.Provider))
            {
                LocationChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void OnProviderDisabled(string provider)
        {
        }

        public void OnProviderEnabled(string provider)
        {
        }

        public void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras)
        {
        }
    }
}
