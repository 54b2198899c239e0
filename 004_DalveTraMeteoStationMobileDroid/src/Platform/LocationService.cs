/*
 * Provides the device's last known position to shared code as decimal latitude and longitude, and
 * relays location-permission results that MainActivity publishes through MessagingCenter.
 * Initialize must run before use: it registers the message handlers and obtains the
 * LocationManager, and without the manager GetLastKnownLocation returns null. Reading a position
 * also subscribes this object to live updates from each enabled provider. Disposal undoes both the
 * update registrations and the message subscriptions.
 */
using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using DalveTra.MeteoStation.Mobile.Platform;
using System;
using System.Collections.Generic;
using Permissions = DalveTra.MeteoStation.Mobile.Platform.Permissions;

namespace DalveTra.MeteoStation.Mobile.Droid.Platform
{
    public class LocationService : Java.Lang.Object, ILocationListener, ILocationService
    {
        public event EventHandler LocationChanged;
        public event EventHandler PermissionGranted;
        public event EventHandler PermissionDenied;

        private LocationManager locationManager;
        /// <summary>
        /// Set once a permission request succeeds or a grant message arrives, and never reset here.
        /// </summary>
        private bool isPermissionKnown;
        private List<string> providerSubscriptions = new List<string>();

        public LocationService()
        {
        }

        public void Initialize()
        {
            Xamarin.Forms.MessagingCenter.Subscribe<MainActivity>(this, "LocationPermissionGranted", PermissionGrantedCallback);
            Xamarin.Forms.MessagingCenter.Subscribe<MainActivity>(this, "LocationPermissionDenied", PermissionDeniedCallback);
            locationManager = Setup.MainActivity.GetSystemService(Context.LocationService) as LocationManager;
        }

        private void SubscribeForUpdates(string provider)
        {
            if (!providerSubscriptions.Contains(provider))
            {
                providerSubscriptions.Add(provider);
                locationManager.RequestLocationUpdates(provider, 0, 0, this);
            }
        }

        private void UnsubscribeFromUpdates()
        {
            locationManager.RemoveUpdates(this);
            providerSubscriptions.Clear();
        }

        public Web.Models.Location GetLastKnownLocation()
        {
            // Until permission is known, each call asks PermissionService; a refusal returns null,
            // and the next call asks again.
            if (!isPermissionKnown)
            {
                var permissionService = new PermissionService();
                if (!permissionService.Request(Permissions.Location))
                {
                    return null;
                }
                isPermissionKnown = true;
            }

            if (locationManager != null)
            {
                Location location = null;
                foreach (var provider in locationManager!.GetProviders(enabledOnly: true))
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
                            // A more accurate candidate replaces the pick unless the pick is more
                            // than five minutes newer. For example, with a pick at 12:10 of 30 m
                            // and a candidate at 12:03 of 8 m, they are 7 minutes apart, so the
                            // pick stays.
                            if (location.Time - checkedLocation.Time <= TimeSpan.FromMinutes(5).TotalMilliseconds)
                            {
                                isBetter = true;
                            }
                        }

                        if (isBetter)
                        {
                            location = checkedLocation;
                        }
                    }
                    // Subscribes every enabled provider, including ones without a cached fix; the
                    // list prevents duplicate registrations.
                    SubscribeForUpdates(provider);
                }

                if (location != null)
                {
                    // Coordinates are converted from double to decimal; accuracy, time and
                    // provider are dropped.
                    return new Web.Models.Location
                    {
                        Latitude = (decimal)location.Latitude,
                        Longitude = (decimal)location.Longitude
                    };
                }
            }

            return null;
        }

        private void PermissionGrantedCallback(MainActivity sender)
        {
            isPermissionKnown = true;
            PermissionGranted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A denial only raises PermissionDenied and leaves isPermissionKnown unchanged.
        /// </summary>
        private void PermissionDeniedCallback(MainActivity sender)
        {
            PermissionDenied?.Invoke(this, EventArgs.Empty);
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
                    // Both message subscriptions are removed so that MessagingCenter no longer
                    // calls into a disposed object.
                    Xamarin.Forms.MessagingCenter.Unsubscribe<MainActivity>(this, "LocationPermissionGranted");
                    Xamarin.Forms.MessagingCenter.Unsubscribe<MainActivity>(this, "LocationPermissionDenied");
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
            // Every update is forwarded without its location; handlers read it again through
            // GetLastKnownLocation.
            LocationChanged?.Invoke(this, EventArgs.Empty);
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
