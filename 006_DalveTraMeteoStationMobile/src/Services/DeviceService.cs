using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Settings;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DalveTra.MeteoStation.Mobile.Services
{
    internal class DeviceService : BaseService
    {
        UserPreferences prefs;
        /// <summary>
        /// The token is put on the shared client on construction.
        /// </summary>
        public DeviceService(string token) :base (token)
        {
            prefs = UserPreferencesService.Instance.UserPreferences;
        }

        internal static void PostProcess(StatusModel<DevicesModel> result)
        {
            if (result?.Data?.Items != null)
            {
                // Device items are converted after every fetch, whether from cache or network,
                // before callers see them.
                result.Data.Items.Convert();
            }
        }

        public async Task<DevicesModel> GetDevices(DeviceIndexQuery query = null)
        {
            // Device lists are cached with no expiration, so a cached list wins in GetDevices
            // until overwritten.
            cacheExpiration = System.TimeSpan.MaxValue;
            var result = query == null
                ? await GetAsync<DevicesModel>(Urls.Device_Index)
                : await PostAsync<DevicesModel>(Urls.Device_Index, query);
            PostProcess(result);
            return result?.Data;
        }

        public IEnumerable<Task<StatusModel<DevicesModel>>> GetDevicesWithUpdate(bool allowCache = true)
        {
            cacheExpiration = System.TimeSpan.MaxValue;
            // ToArray starts both the cache and network tasks at once; the returned tasks finish
            // in whatever order they complete. Without allowCache only the network task runs.
            return GetAsyncWithUpdate<DevicesModel>(Urls.Device_Index)
                .Skip(allowCache ? 0 : 1)
                .ToArray()
                .Select(task => task.ContinueWith(async (Task<StatusModel<DevicesModel>> t) =>
                {
                    var result = await t;
                    PostProcess(result);
                    return result;
                }).Unwrap())
                .ToArray();
        }
        public IEnumerable<Task<StatusModel<DevicesModel>>> GetDevicesWithUpdate(DeviceIndexQuery query)
        {
            cacheExpiration = System.TimeSpan.MaxValue;
            // Both tasks start here. A filtered POST result is not cached, so it does not replace
            // the unfiltered list stored under the same URL.
            var all = new[]
            {
                GetAsyncFromCache<DevicesModel>(Urls.Device_Index),
                PostAsync<DevicesModel>(Urls.Device_Index, query)
            };

            return all
                .Select((task, i) => task.ContinueWith(async (Task<StatusModel<DevicesModel>> t) =>
                {
                    var result = await t;
                    // Index 0 is the cache read; only an unfiltered network result is stored back.
                    if (i > 0 && query == null) //The results that are not cached 
                    {
                        await PersistResult(Urls.Device_Index, result);
                    }
                    PostProcess(result);
                    return result;
                }).Unwrap())
                .ToArray();
        }
    }
}
