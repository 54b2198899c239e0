using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Web.Models.Settings;
using System.Threading.Tasks;

namespace DalveTra.MeteoStation.Mobile.Services
{
    internal class UserRoamingPreferencesService : BaseService
    {
        public UserRoamingPreferencesService(string token) : base(token)
        {
        }

        public async Task<StatusModel<GrowingDegreeDayWithDefaults>> GetGDD()
        {
            // Skips the cache on the first request made with a given token.
            return await GetAsync<GrowingDegreeDayWithDefaults>(Urls.Preference_GDD, skipCacheIfFirstTimeTokenUsage: true);
        }

        public async Task<StatusModel<GrowingDegreeDayWithDefaults>> Save(GrowingDegreeDay model)
        {
            var result = await PostAsync<GrowingDegreeDayWithDefaults>(Urls.Preference_GDD, model);
            // Only a successful response overwrites the cached GDD, so GetGDD keeps returning the
            // server's saved copy, defaults included, without another fetch.
            if (result.Success)
            {
                await cache.SetObject(Urls.Preference_GDD, result.Data, defaultCacheExpiration);
            }

            return result;
        }
    }
}
