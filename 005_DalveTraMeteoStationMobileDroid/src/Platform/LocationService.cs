/*
 * Reads the device's best last-known position from Android's location providers, converts it to
 * the app's Location model and subscribes for live updates from each enabled provider. Initialize
 * must run first: it registers for location-permission messages through WeakReferenceMessenger and
 * fetches the LocationManager from the main activity. GetLastKnownLocation asks for permission
 * through PermissionService until it is known; a later granted message sets the same flag and
 * raises PermissionGranted. Updates only raise LocationChanged, so listeners read the position
 * again through GetLastKnownLocation. Dispose removes the updates and the messenger registration.
 */
using Android.Content;
using Android.Locations;
using Android.OS;
using CommunityToolkit.Mvvm.Messaging;
using DalveTra.MeteoStation.Mobile.Models.Messages;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Web.Models;
using System;
using System.Collections.Generic;
using Location = DalveTra.MeteoStation.Web.Models.Location;

namespace DalveTra.MeteoStation.Mobile.Droid.Platform
{
    public class LocationService
        : Java.Lang.Object, ILocationListener, ILocationService
    {
        private LocationManager locationManager;
        /// <summary>
        /// Providers already registered with the LocationManager, so repeated lookups don't
        /// register one twice; emptied when updates are removed.
        /// </summary>
        private List<string> providerSubscriptions = new List<string>();
        /// <summary>
        /// Set once permission is granted, either directly by Request or by a granted message; a
        /// denial never clears it.
        /// </summary>
        private bool isPermissionKnown;

        public event EventHandler LocationChanged;
        public event EventHandler PermissionGranted;
        public event EventHandler PermissionDenied;

        public LocationService()
		{
		}

        public void Initialize()
        {
            // The token limits delivery to messages sent for the location permission.
            WeakReferenceMessenger.Default.Register<LocationService, PermissionChangeMessage, int>(
                this,
                (int)Permissions.Location,
                PermissionChangedCallback);

            locationManager = Setup.MainActivity.GetSystemService(Context.LocationService) as LocationManager;
        }

        private void SubscribeForUpdates(string provider)
        {
            if (providerSubscriptions.Contains(provider))
                return;

            // The more common (and more battery-intensive usage when using the default parameter values of 0):
            providerSubscriptions.Add(provider);
            locationManager.RequestLocationUpdates(provider, 0, 0, this);
        }

        private void UnsubscribeFromUpdates()
        {
            locationManager.RemoveUpdates(this);
            providerSubscriptions.Clear();
        }

        public Location GetLastKnownLocation()
        {
            // When Request returns false the system dialog or the prompt is still pending, so null
            // is returned now and the answer arrives later as a message.
            if (!isPermissionKnown)
            {
                var permissionSvc = new PermissionService();
                if (!permissionSvc.Request(Permissions.Location))
                    return null;
                isPermissionKnown = true;
            }

            if (locationManager != null)
            {
                Android.Locations.Location locationLastKnown = null;

                // Passing true lists only enabled providers. The first non-null fix is taken; a
                // later one replaces it only if its accuracy radius is smaller and it is at most 5
                // minutes older. Example: current fix 20 m at time T, candidate 10 m at T minus 4
                // min gives 240000 ms, within 300000, and is taken; at T minus 6 min, 360000 ms is
                // rejected. A newer but less accurate fix is never taken.
                foreach (string provider in locationManager.GetProviders(true))
                {
                    Android.Locations.Location locationForThisProvider = locationManager.GetLastKnownLocation(provider);
                    if (locationForThisProvider != null)
                    {
                        bool isLocationNewer = false;

                        if (locationLastKnown == null)
                        {
                            isLocationNewer = true;
                        }
                        else if (locationForThisProvider.Accuracy < locationLastKnown.Accuracy)
                        {
                            // A more accurate location is only taken if it is not more than 5 minutes older than the current one.
                            if ((locationLastKnown.Time - locationForThisProvider.Time) <= TimeSpan.FromMinutes(5).TotalMilliseconds)
                                isLocationNewer = true;
                        }

                        if (isLocationNewer)
                            locationLastKnown = locationForThisProvider;
                    }

                    // Runs for every enabled provider, even one with no last-known fix, so it can
                    // start delivering positions.
                    SubscribeForUpdates(provider);
                }

                if (locationLastKnown != null)
                {
                    return new Location
                    {
                        Latitude = (decimal)locationLastKnown.Latitude,
                        Longitude = (decimal)locationLastKnown.Longitude
                    };
                }
            }

            return null;
        }

        private void PermissionChangedCallback(LocationService recipient, PermissionChangeMessage message)
        {
            if (message.Granted)
                PermissionGrantedCallback();
            else
                PermissionDeniedCallback();
        }

        private void PermissionGrantedCallback()
        {
            isPermissionKnown = true;
            PermissionGranted?.Invoke(this, EventArgs.Empty);
        }

        private void PermissionDeniedCallback()
        {
            PermissionDenied?.Invoke(this, EventArgs.Empty);
        }

        #region IDisposable
        private bool disposedValue;
        /// <summary>
        /// The flag makes unsubscribing and unregistering happen once.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    UnsubscribeFromUpdates();
                    WeakReferenceMessenger.Default.Unregister<PermissionChangeMessage, int>(this, (int)Permissions.Location);
                }

                disposedValue = true;
            }
            base.Dispose(disposing);
        }

        public new void Dispose()
        {
            Dispose(true);
        }
        #endregion IDisposable


        #region ILocationListener Members
        public void OnLocationChanged(Android.Locations.Location location)
        {
            // The Location argument is only logged; the event carries no coordinates.
            System.Diagnostics.Debug.WriteLine($"{DateTime.Now}: {location.Provider}, {location.IsFromMockProvider}, {location.Latitude}, {location.Longitude}");
            LocationChanged?.Invoke(this, EventArgs.Empty);
        }

        public void OnProviderDisabled(string provider)
        {
        }

        public void OnProviderEnabled(string provider)
        {

        }

        public void OnStatusChanged(string provider, Availability status, Bundle extras)
        {

        }
        #endregion ILocationListener Members
    }
}
