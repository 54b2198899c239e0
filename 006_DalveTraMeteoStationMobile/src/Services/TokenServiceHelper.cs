using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using System;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace DalveTra.MeteoStation.Mobile.Services
{
    public static class TokenServiceHelper
    {
        /// <summary>
        /// Set only after a successful login. It stays null until then.
        /// </summary>
        private static string sessionToken = null;

        public static string SessionToken => sessionToken;

        /// <summary>
        /// Indicates if the token has been initialized and the apps can use it.
        /// Once initialized is considered as initialized forever, even if the session token has expired.
        /// Is indicated to be used once at launch because when has been initialized via refresh the expiration has been managed automatically.
        /// </summary>
        public static bool HasSessionTokenInitialized { get; private set; }

        /// <summary>
        /// Indicates if an invalid installationTokenManaged has been detected.
        /// This is considered an extreme scenario that should happend only on programming failures and it means all install-tied info has been wiped out.
        /// </summary>
        public static bool HasInstallationTokenRejected { get; private set; }


        private static readonly object refreshSyncRoot = new object();
        private static Task<StatusModel<TokenModel>> refreshTask;

        /// <summary>
        /// Callers that ask while a refresh is running share that refresh instead of logging in
        /// again; a finished refresh is not reused.
        /// </summary>
        public static Task<StatusModel<TokenModel>> RefreshSessionTokenSingleton()
        {
            lock (refreshSyncRoot)
            {
                if (refreshTask == null || refreshTask.IsCompleted)
                {
                    refreshTask = RefreshSessionTokenInternal();
                }

                return refreshTask;
            }
        }

        //Moved from TokenService so the timer is not included during the service disposing.
        public static async Task<StatusModel> RefreshSessionToken()
        {
            var result = await RefreshSessionTokenInternal();
            // Takes only the status and message, so the token payload stays internal.
            return new StatusModel { Success = result.Success, Message = result.Message };
        }

        internal static async Task<StatusModel<TokenModel>> RefreshSessionTokenInternal()
        {
            // The login service is disposed after each attempt. Only the bearer token string is
            // kept in the static field.
            using (var service = new TokenService())
            {
                var result = await service.Login();

                if (result.Success)
                {
                    sessionToken = service.BearerToken;

                    HasSessionTokenInitialized = true;

                    // Refresh token beforehand
                    ScheduleRefresh(result.Data.ExpiresIn * 0.95);
                }
                else if (result.Data != null && result.Data.IsInstallationTokenInvalid)
                {
                    // Set only when the server flags the installation token as invalid. It is
                    // never cleared here.
                    HasInstallationTokenRejected = true;
                }

                return result;
            }
        }

        private static void ScheduleRefresh(double refreshInterval)
        {
            // Returning false makes this a one-shot timer. Each successful refresh schedules the
            // next one.
            Device.StartTimer(TimeSpan.FromSeconds(refreshInterval), () =>
            {
                ETask.Run(async () =>
                {
                    // Retries every minute until a login succeeds, including when the installation
                    // token is rejected.
                    while (!((await RefreshSessionTokenInternal())?.Success ?? false))
                    {
                        await Task.Delay(new TimeSpan(0, 1, 0));
                    }
                });

                return false;
            });
        }
    }
}
