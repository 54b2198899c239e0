using AndroidX.Core.App;
using AndroidX.Core.Content;
using CommunityToolkit.Mvvm.Messaging;
using Google.Android.Material.Snackbar;
using Microsoft.Maui.ApplicationModel;
using DalveTra.MeteoStation.Mobile.Models.Messages;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.Resources;
using System;
using System.Collections.Generic;
using Permissions = DalveTra.MeteoStation.Mobile.Platform.Permissions;

namespace DalveTra.MeteoStation.Mobile.Droid.Platform
{
    /// <summary>
    /// Each instance registers for every PermissionChangeMessage with no token, so its events fire
    /// for answers about any permission.
    /// </summary>
    public class PermissionService
        : IPermissionService
    {
        internal const int LocationPermissionRequestCode = 1;
        internal const int CameraPermissionRequestCode = 2;
        internal const int StoragePermissionRequestCode = 99;

        /// <summary>
        /// The single permission that is checked and used for the rationale prompt; the direct
        /// request asks for the wider set in permissionSetMap.
        /// </summary>
        private static readonly Dictionary<Permissions, string> permissionMap = new Dictionary<Permissions, string>
        {
            {Permissions.Location, Android.Manifest.Permission.AccessFineLocation},
            {Permissions.Camera, Android.Manifest.Permission.Camera},
            {Permissions.Storage, Android.Manifest.Permission.WriteExternalStorage}
        };

        private static readonly Dictionary<Permissions, string[]> permissionSetMap = new Dictionary<Permissions, string[]>
        {
            {Permissions.Location, new string[2]{ Android.Manifest.Permission.AccessCoarseLocation,
                                                Android.Manifest.Permission.AccessFineLocation }},
            {Permissions.Camera, new string[1]{ Android.Manifest.Permission.Camera }},
            {Permissions.Storage, new string[1]{ Android.Manifest.Permission.WriteExternalStorage }}
        };

        /// <summary>
        /// These codes have to match what the activity's permission result handler expects, because
        /// that handler sends the messenger message.
        /// </summary>
        private static readonly Dictionary<Permissions, int> permissionRequestMap = new Dictionary<Permissions, int>
        {
            {Permissions.Location, LocationPermissionRequestCode },
            {Permissions.Camera, CameraPermissionRequestCode },
            {Permissions.Storage, StoragePermissionRequestCode }
        };


        public event EventHandler PermissionGranted;
        public event EventHandler PermissionDenied;

        public PermissionService()
        {
            WeakReferenceMessenger.Default.Register<PermissionService, PermissionChangeMessage>(
                this,
                PermissionChangedCallback);
        }

        private void PermissionChangedCallback(PermissionService recipient, PermissionChangeMessage message)
        {
            if (message.Granted)
                PermissionGranted?.Invoke(this, EventArgs.Empty);
            else
                PermissionDenied?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A permission is available when the app may use it now.
        /// </summary>
        public bool IsAvailable(Permissions permission)
        {
            return ContextCompat.CheckSelfPermission(Setup.MainActivity ?? global::Android.App.Application.Context, permissionMap[permission]) == global::Android.Content.PM.Permission.Granted;
        }

        /// <summary>
        /// Needs Setup.MainActivity to be set before the call.
        /// </summary>
        public bool Request(Permissions permission)
        {
            return Request(permission, Setup.MainActivity);
        }

        /// <summary>
        /// Only permissions in the three maps are valid; any other value throws
        /// KeyNotFoundException.
        /// </summary>
        public bool Request(Permissions permission, Android.App.Activity activity)
        {
            // Ask for permission and listen for the callback. Our activity will raise a WeakReferenceMessenger message when we get a response.

            string nativePermission = permissionMap[permission];
            int requestCode = permissionRequestMap[permission];

            if (ContextCompat.CheckSelfPermission(activity, nativePermission) != Android.Content.PM.Permission.Granted)
            {
                // The snackbar stays until the user taps Allow. Only then is the request made, and
                // with the whole permission set.
                if (ActivityCompat.ShouldShowRequestPermissionRationale(activity, nativePermission))
                {
                    // Prompt the user with additional rationale as to why the permission is required, and only after they click OK on that do we actually request the permission.
                    MainThread.BeginInvokeOnMainThread(() =>
                                                    {
                                                        var view = activity.FindViewById(Android.Resource.Id.Content);

                                                        string permissionRequestMessage = AppResources.GenericPermissionPrompt;
                                                        if (permission == Permissions.Location)
                                                            permissionRequestMessage = AppResources.LocationPermissionPromptDeviceRegistration;
                                                        else if (permission == Permissions.Camera)
                                                            permissionRequestMessage = AppResources.CameraPermissionPromptDeviceRegistration;

                                                        string textOk = AppResources.PermissionPromptAllow;

                                                        var snackbar = Snackbar.Make(view, permissionRequestMessage, Snackbar.LengthIndefinite)
                                                                .SetAction(textOk, (v) =>
                                                                {
                                                                    ActivityCompat.RequestPermissions(activity,
                                                                        PermissionService.permissionSetMap[permission],
                                                                        requestCode);
                                                                });
                                                        // Lets long translated prompts show in full, up to
                                                        // five lines instead of being cut short.
                                                        snackbar.View.FindViewById<Android.Widget.TextView>(_Microsoft.Android.Resource.Designer.Resource.Id.snackbar_text).SetMaxLines(5);
                                                        snackbar.Show();
                                                    });
                }
                else
                {
                    // Otherwise just straight up ask. (In some cases this may return without user input, if the user has declined and asked the app to never ask again.)
                    string[] requestPermissionSet = PermissionService.permissionSetMap[permission];
                    ActivityCompat.RequestPermissions(
                        activity,
                        requestPermissionSet,
                        requestCode);
                }

                // The result comes later as a PermissionChangeMessage, not through this return
                // value.
                return false; // Permission is not granted yet, we have to wait for response.
            }

            return true; // Permission was already granted.
        }
    }
}
