/*
 * Sends a chosen culture code to the server's user preference service, authenticated with the
 * current session token; LanguageUtils.SaveLanguageSettings calls it when syncing is requested.
 */
using System;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Services;

namespace DalveTra.MeteoStation.Mobile
{
    public static class UserLoginPreferenceServiceHelper
    {
        #region public static methods

        /// <summary>
        /// Saves the culture.
        /// </summary>
        /// <param name="culture">Culture code.</param>
        public static void SaveCulture(string culture)
        {
            ETask.Run(async() =>
            {
                // The using block disposes the service after the awaited update completes.
                using (var service = new UserLoginPreferenceService(TokenServiceHelper.SessionToken))
                {
                    await service.UpdateUserCulture(culture);
                }
            });
        }

        #endregion
    }
}
