/*
 * Fetches daily or hourly forecasts for a station identified by its serial, optionally from a
 * named provider, through the cached GET helper. It then converts every forecast item to the
 * measure units in the user preferences read when the service was built.
 */
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Settings;

namespace DalveTra.MeteoStation.Mobile.Services;

internal class ForecastService : BaseService
{
    /// <summary>
    /// Read once in the constructor, so unit changes made later are not seen by this instance.
    /// </summary>
    private UserPreferences prefs;
    public ForecastService(string token)
        : base(token)
    {
        prefs = UserPreferencesService.Instance.UserPreferences;
    }

    public async Task<StatusModel<ForecastResult>> GetDaily(string serialHex, string provider)
    {
        string url = GetUrl(Urls.Forecast_Daily, serialHex, provider);
        return await GetForecastResult(url);
    }

    public async Task<StatusModel<ForecastResult>> GetHourly(string serialHex, string provider)
    {
        string url = GetUrl(Urls.Forecast_Hourly, serialHex, provider);
        return await GetForecastResult(url);
    }

    private async Task<StatusModel<ForecastResult>> GetForecastResult(string url)
    {
        var statusModel = await GetAsync<ForecastResult>(url, allowCache: true);
        if (statusModel.Data?.Items != null)
        {
            // Create convert data service with initial user preferences
            ConvertDataService convert = new(prefs.MeasureUnitSettings);

            statusModel.Data.Items = statusModel.Data.Items.Select(x => convert.ConvertMeasureInfoModel(x)).ToArray();
        }

        return statusModel;
    }

    private static string GetUrl(string baseUrl, string serialHex, string provider)
    {
        // With serialHex "A1" and provider "x", the result is the base URL followed by
        // "?serialHex=A1&provider=x". A null, empty or blank provider leaves only the serial
        // parameter.
        string result = string.Join("?", baseUrl, string.Join("=", nameof(serialHex), serialHex)); // http://example.com/api/forecast/hourly?serialHex=smth

        if (!string.IsNullOrWhiteSpace(provider))
        {
            result += "&" + string.Join("=", nameof(provider), provider);
        }
        return result;
    }
}
