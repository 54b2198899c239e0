/*
 * Wraps the MAUI Permissions API for one permission type and caches the last result in two
 * nullable flags, where null means not yet determined. CheckRequestProceed runs Check only while
 * nothing is cached and runs Request while the permission is not granted. It then calls exactly
 * one of the two callbacks.
 */
using Microsoft.Maui.ApplicationModel;

namespace DalveTra.MeteoStation.Moblie.Services
{
    public class PermissionHelper<TPermission> where TPermission : Permissions.BasePermission, new()
    {
        public bool? IsPermissionGranted { get; private set; }
        public bool? IsPermissionDenied { get; private set; }


        public PermissionHelper()
        {

        }


        public async Task<bool> Check()
        {
            var status = await Permissions.CheckStatusAsync<TPermission>(); // https://learn.microsoft.com/dotnet/maui/platform-integration/appmodel/permissions
            // An Unknown status before any result is cached leaves both flags null and returns
            // false, so CheckRequestProceed goes on to Request. Once the flags are set, an Unknown
            // status overwrites both with false.
            if (status == PermissionStatus.Unknown && IsPermissionGranted == null)
            {
                return false;
            }

            // Both flags come from one status, so a status other than Granted or Denied leaves
            // both false.
            IsPermissionGranted = status == PermissionStatus.Granted;
            IsPermissionDenied = status == PermissionStatus.Denied;

            return IsPermissionGranted.Value;
        }

        public async Task<bool> Request()
        {
            var status = await Permissions.RequestAsync<TPermission>(); // https://learn.microsoft.com/dotnet/maui/platform-integration/appmodel/permissions
            IsPermissionGranted = status == PermissionStatus.Granted;
            IsPermissionDenied = status == PermissionStatus.Denied;

            return IsPermissionGranted.Value;
        }

        public async Task<bool?> CheckRequestProceed(Action granted, Action denied)
        {
            // Holds the granted result of whichever of Check or Request ran last. If the
            // permission is already cached as granted, neither runs and false is returned.
            var hasBeenRequested = false;
            if (IsPermissionGranted == null)
            {
                hasBeenRequested = await Check();
            }

            if (IsPermissionGranted == null || IsPermissionGranted == false)
            {
                hasBeenRequested = await Request();
            }

            // Value is safe here because Request always runs while the flag is null, and Request
            // sets it.
            if (IsPermissionGranted.Value)
            {
                granted();
            }
            else
            {
                denied();
            }

            return hasBeenRequested;
        }
    }
}
