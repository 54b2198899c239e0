using DalveTra.MeteoStation.Mobile.Services.Cache;
using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.Services;

/// <summary>
/// What the user chose on a station's dashboard, kept on the phone per station: the forecast
/// provider and the date range of the agronomy statistics.
/// </summary>
internal class StationPreferencesService
{
    private const string KeyPrefix = "StationPreferences";

    private static string GetKey(int deviceID, string name) => $"{KeyPrefix}.{deviceID}.{name}";

    /// <summary>
    /// Null when none was chosen for the station.
    /// </summary>
    public Task<string> GetForecastProvider(int deviceID)
        => Get<string>(GetKey(deviceID, "ForecastProvider"));

    public async Task SetForecastProvider(int deviceID, string provider)
        => await LocalCache.GetInstance().SetObject(GetKey(deviceID, "ForecastProvider"), provider);

    /// <summary>
    /// Null when none was chosen for the station.
    /// </summary>
    public Task<DateTimeRange> GetAgronomyRange(int deviceID)
        => Get<DateTimeRange>(GetKey(deviceID, "AgronomyRange"));

    private static async Task<T> Get<T>(string key)
    {
        try
        {
            return await LocalCache.GetInstance().GetObject<T>(key);
        }
        catch (KeyNotFoundException)
        {
            return default;
        }
    }

    public async Task SetAgronomyRange(int deviceID, DateTimeRange range)
        => await LocalCache.GetInstance().SetObject(GetKey(deviceID, "AgronomyRange"), range);
}
