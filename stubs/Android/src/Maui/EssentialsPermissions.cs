// Stand-in for MAUI Essentials' Android permission checks (Permissions.BasePlatformPermission): the phone answers from its own permission state (AndroidX ContextCompat: granted unless METEOBOT_DENY names it).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AndroidX.Core.Content;
using HarmonyLib;
using Microsoft.Maui.ApplicationModel;
using ManifestPermission = Android.Manifest.Permission;

namespace Microsoft.Maui
{
    /// <summary>
    /// On plain net10.0 Permissions.BasePlatformPermission throws, and MAUI keeps no setter for it;
    /// its two asks are patched (Lib.Harmony) to answer as MAUI's Android build does: each Android
    /// permission the MAUI permission stands for is looked up in the phone's state, and the status is
    /// Granted only when all of them are. Asking shows the phone's dialog; the stand-in's user answers
    /// it as the phone's state says.
    /// </summary>
    static class EssentialsPermissions
    {
        /// <summary>The Android permissions each MAUI permission asks for, as MAUI's Android build declares them.</summary>
        static readonly Dictionary<Type, string[]> AndroidPermissions = new Dictionary<Type, string[]>
        {
            [typeof(Permissions.Camera)] = new[] { ManifestPermission.Camera },
            [typeof(Permissions.LocationWhenInUse)] = new[] { ManifestPermission.AccessCoarseLocation, ManifestPermission.AccessFineLocation },
        };

        public static void Install()
        {
            var harmony = new Harmony("meteobot.standin.permissions");
            var type = typeof(Permissions.BasePlatformPermission);
            harmony.Patch(AccessTools.Method(type, nameof(Permissions.BasePlatformPermission.CheckStatusAsync)),
                prefix: new HarmonyMethod(typeof(EssentialsPermissions), nameof(CheckStatusPrefix)));
            harmony.Patch(AccessTools.Method(type, nameof(Permissions.BasePlatformPermission.RequestAsync)),
                prefix: new HarmonyMethod(typeof(EssentialsPermissions), nameof(RequestPrefix)));
        }

        static bool CheckStatusPrefix(Permissions.BasePlatformPermission __instance, ref Task<PermissionStatus> __result)
        {
            __result = Task.FromResult(Status(__instance));
            return false;
        }

        static bool RequestPrefix(Permissions.BasePlatformPermission __instance, ref Task<PermissionStatus> __result)
        {
            var status = Status(__instance);
            if (status != PermissionStatus.Granted)
                Console.WriteLine($"(permission dialog: {__instance.GetType().Name}: refused)");
            __result = Task.FromResult(status);
            return false;
        }

        static PermissionStatus Status(Permissions.BasePlatformPermission permission)
        {
            if (!AndroidPermissions.TryGetValue(permission.GetType(), out var asked))
                throw new NotSupportedException($"The stand-in phone knows no Android permission for {permission.GetType().Name}.");
            var context = Android.App.Application.Context;
            return asked.All(p => ContextCompat.CheckSelfPermission(context, p) == Android.Content.PM.Permission.Granted)
                ? PermissionStatus.Granted
                : PermissionStatus.Denied;
        }
    }
}
