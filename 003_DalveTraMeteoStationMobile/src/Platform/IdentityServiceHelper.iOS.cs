/*
 * Static facade over installation-token storage that forwards presence checks, reads, saves and
 * deletes to IdentityService, while separately holding a lazily resolved IIdentityService instance
 * that callers can supply through Init.
 */
namespace DalveTra.MeteoStation.Mobile.Platform;

using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using DalveTra.MeteoStation.Mobile.Platform;

public static class IdentityServiceHelper
{
    private static IIdentityService legacyIdentityService;

    public static IIdentityService LegacyIdentityService
    {
        get
        {
            // Resolved from DependencyService on first access unless Init already set it; a null
            // result is not kept, so the lookup repeats on the next access.
            if (legacyIdentityService == null)
            {
                legacyIdentityService = DependencyService.Get<IIdentityService>();
            }

            return legacyIdentityService;
        }
    }

    public static void Init(IIdentityService identityService)
    {
        // Passing null falls back to the DependencyService lookup.
        legacyIdentityService = identityService ?? DependencyService.Get<IIdentityService>();
    }

    public static async Task<bool> HasInstallationTokenAsync()
    {
        return await IdentityService.IsTokenPresentAsync();
    }

    public static async Task<string> GetInstallationTokenAsync()
    {
        return await IdentityService.GetInstallationTokenAsync();
    }

    public static void DeleteToken()
    {
        IdentityService.DeleteToken();
    }

    public static Task SaveTokenAsync(string installationToken)
    {
        return IdentityService.SaveTokenAsync(installationToken);
    }
}
