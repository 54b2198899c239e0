/*
 * Reads and saves growing-degree-day preferences through the base service's HTTP and cache
 * helpers. The first GetGDD for each bearer token in the process skips the cache, and later calls
 * may use it. Save posts the model and, on success, caches the returned data under the same URL
 * key, so the next cached read sees it.
 */
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Web.Models.Settings;
using System.Threading.Tasks;

namespace DalveTra.MeteoStation.Mobile.Services
{
    internal class UserRoamingPreferencesService : BaseService
    {
        /// <summary>
        /// Tokens that already read the preferences (across instances of the service).
        /// </summary>
        private static readonly HashSet<string> tokensUsed = new();

        public UserRoamingPreferencesService(string token) : base(token)
        {
        }

        public async Task<StatusModel<GrowingDegreeDayWithDefaults>> GetGDD()
        {
            // A null token counts as an empty string. HashSet.Add returns false for a token seen
            // before, which allows the cache.
            var isFirstTimeTokenUsage = tokensUsed.Add(BearerToken ?? string.Empty);
            return await GetAsync<GrowingDegreeDayWithDefaults>(Urls.Preference_GDD, allowCache: !isFirstTimeTokenUsage);
        }

        public async Task<StatusModel<GrowingDegreeDayWithDefaults>> Save(GrowingDegreeDay model)
        {
            var result = await PostAsync<GrowingDegreeDayWithDefaults>(Urls.Preference_GDD, model);
            if (result.Success)
            {
                await cache.SetObject(Urls.Preference_GDD, result.Data, defaultCacheExpiration);
            }

            return result;
        }
    }
}
