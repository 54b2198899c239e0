/*
 * Requests Android runtime permissions for the app-level Permissions values and reports the
 * outcome through two events. Each Permissions value maps to three things: one Android permission
 * whose grant is checked, the set of permissions to request, and a request code. Request returns
 * true at once if that one permission is already granted. Otherwise it asks for the permissions,
 * either directly or after a Snackbar prompt, and returns false. The later result reaches this
 * class as MessagingCenter messages with MainActivity as sender, and is raised again as
 * PermissionGranted or PermissionDenied.
 */
using Android.OS;
using AndroidX.Core.Content;
using Android.Content.PM;
using Android.Widget;
using AndroidX.Core.App;
using Activity = Android.App.Activity;
using Google.Android.Material.Snackbar;
using Xamarin.Forms;

using System.Collections.Generic;
using System;

using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.Resources;

namespace DalveTra.MeteoStation.Mobile.Droid.Platform
{
    public class PermissionService : IPermissionService
    {
        /// <summary>
        /// Message keys subscribed in the constructor. Only location and camera have keys here.
        /// </summary>
        internal const string LocationPermissionGranted = "LocationPermissionGranted";
        internal const string CameraPermissionGranted = "CameraPermissionGranted";
        internal const string LocationPermissionDenied = "LocationPermissionDenied";
        internal const string CameraPermissionDenied = "CameraPermissionDenied";

        /// <summary>
        /// The code is handed to RequestPermissions, and Android returns it with the result so the
        /// activity can tell the requests apart.
        /// </summary>
        internal const int LocationPermissionRequestCode = 1;
        internal const int CameraPermissionRequestCode = 2;
        internal const int StoragePermissionRequestCode = 99;


        public event EventHandler PermissionGranted;
        public event EventHandler PermissionDenied;

        /// <summary>
        /// The one permission whose grant status decides whether Request returns true.
        /// </summary>
        static private readonly Dictionary<Permissions, string> permissionMap = new Dictionary<Permissions, string>()
        {
            { Permissions.LocationWhenInUse, global::Android.Manifest.Permission.AccessFineLocation },
            { Permissions.Camera, global::Android.Manifest.Permission.Camera },
            { Permissions.WriteStorage, global::Android.Manifest.Permission.WriteExternalStorage },
        };

        /// <summary>
        /// For location both coarse and fine are requested, but only fine is checked. If only
        /// coarse is granted, Request still does not return true.
        /// </summary>
        static private readonly Dictionary<Permissions, string[]> permissionSetMap = new Dictionary<Permissions, string[]>()
        {
            { Permissions.LocationWhenInUse, new [] { global::Android.Manifest.Permission.AccessCoarseLocation, global::Android.Manifest.Permission.AccessFineLocation } },
            { Permissions.Camera, new [] { global::Android.Manifest.Permission.Camera } },
            { Permissions.WriteStorage, new [] { global::Android.Manifest.Permission.WriteExternalStorage } },
        };

        static private readonly Dictionary<Permissions, int> permissionRequestMap = new Dictionary<Permissions, int>()
        {
            { Permissions.LocationWhenInUse, LocationPermissionRequestCode },
            { Permissions.Camera, CameraPermissionRequestCode },
            { Permissions.WriteStorage, StoragePermissionRequestCode },
        };

        public PermissionService()
        {
            // Granted and denied callbacks are shared by both permissions, and the events carry
            // EventArgs.Empty, so a handler cannot tell which permission the result is for.
            MessagingCenter.Subscribe<MainActivity>(this, PermissionService.LocationPermissionGranted, this.PermissionGrantedCallback);
            MessagingCenter.Subscribe<MainActivity>(this, PermissionService.LocationPermissionDenied, this.PermissionDeniedCallback);

            MessagingCenter.Subscribe<MainActivity>(this, PermissionService.CameraPermissionGranted, this.PermissionGrantedCallback);
            MessagingCenter.Subscribe<MainActivity>(this, PermissionService.CameraPermissionDenied, this.PermissionDeniedCallback);
        }

        private void PermissionGrantedCallback(MainActivity sender)
        {
            this.PermissionGranted?.Invoke(this, EventArgs.Empty);
        }

        private void PermissionDeniedCallback(MainActivity sender)
        {
            this.PermissionDenied?.Invoke(this, EventArgs.Empty);
        }

        public bool IsAvailable(Permissions permission)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Uses Setup.MainActivity, which stays null until Setup.InitForms has run.
        /// </summary>
        public bool Request(Permissions permission)
        {
            return this.Request(permission, Setup.MainActivity);
        }

        public bool Request(Permissions permission, Activity activity)
        {
            // A Permissions value missing from these maps makes the Dictionary indexer throw
            // KeyNotFoundException.
            string nativePermission = permissionMap[permission];
            int requestCode = permissionRequestMap[permission];

            if (ContextCompat.CheckSelfPermission(activity, nativePermission) == Permission.Granted)
            {
                return true;
            }

            // This is true when Android wants an explanation shown, for example after an earlier
            // refusal. In that case the system dialog appears only once the user taps the Snackbar
            // action.
            if (ActivityCompat.ShouldShowRequestPermissionRationale(activity, nativePermission))
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    var root = activity.FindViewById(Android.Resource.Id.Content);
                    var prompt = AppResources.GenericPermissionPrompt;
                    // WriteStorage has no case, so it keeps the generic prompt.
                    switch (permission)
                    {
                        case Permissions.LocationWhenInUse:
                            prompt = AppResources.LocationPermissionPromptDeviceRegistration;
                            break;
                        case Permissions.Camera:
                            prompt = AppResources.CameraPermissionPromptDeviceRegistration;
                            break;
                    }

                    var justification = AppResources.PermissionPromptAllow;
                    // LengthIndefinite keeps the bar on screen until it is dismissed or its action
                    // is tapped.
                    var snackbar = Snackbar.Make(root, prompt, BaseTransientBottomBar.LengthIndefinite)
                    .SetAction(justification, v => ActivityCompat.RequestPermissions(activity, permissionSetMap[permission], requestCode));
                    var snackbarLabel = (TextView)snackbar.View.FindViewById(Google.Android.Material.Resource.Id.snackbar_text);
                    // Lets longer prompt texts wrap to up to five lines instead of being cut
                    // short.
                    snackbarLabel.SetMaxLines(5);
                    snackbar.Show();
                });
            }
            else
            {
                var perms = permissionSetMap[permission];
                ActivityCompat.RequestPermissions(activity, perms, requestCode);
            }

            // False means "not granted yet": the real outcome arrives later through the events, or
            // never if the user ignores the Snackbar.
            return false;
        }
    }
}
