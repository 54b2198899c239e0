/*
 * Posts per-login preferences (the push notification token and the user culture) through the base
 * service. Each value is wrapped in a KeyValuePair with an empty key.
 */
using DalveTra.MeteoStation.Mobile.Models;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace DalveTra.MeteoStation.Mobile.Services
{
    internal class UserLoginPreferenceService : BaseService
    {
        public UserLoginPreferenceService(string token) : base(token)
        {
        }

        /// <summary>
        /// The token string is posted as given; nothing here checks it for null or empty.
        /// </summary>
        public async Task<StatusModel> UpdatePushNotificationToken(string token)
        {
            var postData = new KeyValuePair<string, string>(string.Empty, token);

            return await PostAsync(Urls.UserLoginPreference_UpdatePushNotificationToken, postData);
        }

        public async Task<StatusModel> UpdateUserCulture(string culture)
        {
            var postData = new KeyValuePair<string, string>(string.Empty, culture);

            return await PostAsync(Urls.UserLoginPreference_UpdateLanguage, postData);
        }
    }
}
