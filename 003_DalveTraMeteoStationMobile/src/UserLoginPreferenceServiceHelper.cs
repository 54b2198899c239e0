/*
 * Sends the user's culture code and push-notification token to the server. Each call uses a new
 * UserLoginPreferenceService, built with the session token and disposed when done. SaveCulture
 * queues its work with ETask.Run and returns without waiting, so the caller gets no task to
 * observe; SaveRefreshedTokenAsync can be awaited.
 */
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.Services;

namespace DalveTra.MeteoStation.Mobile
{
    public static class UserLoginPreferenceServiceHelper
    {
        public static void SaveCulture(string culture)
        {
            ETask.Run(async () =>
            {
                // SessionToken is read when the queued work runs, not when SaveCulture is called.
                using var service = new UserLoginPreferenceService(TokenServiceHelper.SessionToken);
                await service.UpdateUserCulture(culture);
            });
        }

        public static async Task SaveRefreshedTokenAsync(string token)
        {
            using var service = new UserLoginPreferenceService(TokenServiceHelper.SessionToken);
            await service.UpdatePushNotificationToken(token);
        }
    }
}
