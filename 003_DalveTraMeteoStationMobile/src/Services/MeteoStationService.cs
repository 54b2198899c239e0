/*
 * Fetches weather-station data from the server by building query-string URLs and passing them to
 * the base class's GetAsync, then reshapes the results for screens. GetLatestMeasures wraps a
 * device into a dashboard model, and the agro-statistics calls add an optional time window and
 * forecast provider. GetMeasuresForTable builds on GetMeasures: it fetches raw measures for one
 * sensor and turns each into a display row in the user's units at the device's local offset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Models.Measurement;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Mobile.Services;

internal class MeteoStationService : BaseService
{
    public MeteoStationService(string token) : base(token)
    {
    }

    public async Task<StatusModel<DashboardModel>> GetLatestMeasures(int deviceID)
    {
        var deviceResult = await GetAsync<DeviceModel>(Urls.Device_Get, deviceID);
        // The dashboard model is built before Success is checked, so both branches below carry it
        // and callers get data even when the call failed.
        var data = DashboardModel.FromDevice(deviceResult.Data);

        if (deviceResult.Success)
        {
            // On success a fresh status is built that keeps only the data and whether it came from
            // cache.
            return new StatusModel<DashboardModel>(data, deviceResult.IsCached);
        }

        // On failure the status is copied from the device result, and the dashboard model is then
        // set on it.
        return new StatusModel<DashboardModel>(deviceResult)
        {
            Data = data,
        };
    }

    public async Task<AgroStatistics> GetAgroStatistics(DeviceModel device)
    {
        var measuresUrl = Urls.Measure_GetAgroStatistics;
        measuresUrl += $"?serialHex={device.SerialHex}";

        var serviceResult = await GetAsync<AgroStatistics>(measuresUrl, true);

        return serviceResult.Data;
    }

    /// <summary>
    /// Returns a ready-to-append "&amp;key=value" fragment, or an empty string when the date is
    /// null so callers can concatenate unconditionally. The value is 14 digits (year, month, day,
    /// 24-hour time to the second) formatted with the app's culture and then URL-encoded.
    /// </summary>
    private static string GetDateUrlValue(string key, DateTime? date)
    {
        if (date != null)
        {
            var encodedDate = WebUtility.UrlEncode(date.Value.ToString("yyyyMMddHHmmss", AppResources.Culture));
            return $"&{key}={encodedDate}";
        }

        return string.Empty;
    }

    public async Task<StatusModel<AgroStatistics>> GetAgroStatisticsSince(
        DeviceModel device,
        DateTime? since = null,
        DateTime? until = null,
        string? forecastProvider = null)
    {
        var measuresUrl = Urls.Measure_GetAgroStatisticsSince;
        // serialHex always opens the query with "?", so every later parameter is appended with
        // "&".
        measuresUrl += $"?serialHex={device.SerialHex}";

        // Dtata interwal
        if (since != null || until != null)
        {
            // Each bound is added only if it has a value, so callers can pass just since, just
            // until, or both.
            measuresUrl +=
                GetDateUrlValue("since", since) +
                GetDateUrlValue("until", until);
        }

        // Izbor provajdera
        if (!string.IsNullOrWhiteSpace(forecastProvider))
        {
            measuresUrl += $"&forecastProvider={forecastProvider}";
        }

        return await GetAsync<AgroStatistics>(measuresUrl, true);
    }

    public async Task<StatusModel<IList<KeyValuePair<DateTimeOffset, MeasureModel>>>> GetMeasuresForTable(
        string serialHex,
        DeviceCalibration? calibration,
        DateTime startTime,
        DateTime endTime,
        TimeSpan deviceLocalOffset,
        MeasureType flags,
        int? sensorPort,
        string? trait = null)
    {
        var convertorService = new ConvertDataService(UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings);

        // The DateTime bounds convert implicitly to DateTimeOffset using their Kind, so local or
        // unspecified times take the machine's local offset. Aggregation is left to the server via
        // Auto.
        var serviceResult = await GetMeasures(serialHex, startTime, endTime, new SensorIdentifier(flags, sensorPort) { Meta = trait }, AggregationInterval.Auto);

        if (serviceResult?.Data != null)
        {
            // Rows are sorted newest first. Each time is shown at the device's offset (same
            // instant, different clock reading). Each measure is calibrated and converted to the
            // user's units, and only the first resulting MeasureModel is kept.
            var data = serviceResult.Data
            .OrderByDescending(x => x.Time)
            .Select(x => new KeyValuePair<DateTimeOffset, MeasureModel>(
                x.Time.ToOffset(deviceLocalOffset),
                MeasureModel.FromMeasureInfoModel(convertorService.ConvertMeasureInfoModel(x, calibration))
                    .FirstOrDefault()!))
            .ToList();
            return new StatusModel<IList<KeyValuePair<DateTimeOffset, MeasureModel>>>(serviceResult)
            {
                Data = data
            };
        }

        // Without data the caller still gets the status, with no rows.
        return new StatusModel<IList<KeyValuePair<DateTimeOffset, MeasureModel>>>(serviceResult);
    }

    public async Task<StatusModel<List<MeasureInfoModel>>> GetMeasures(string serialHex, DateTimeOffset startTime, DateTimeOffset endTime, SensorIdentifier sensor, AggregationInterval aggregationInterval)
    {
        // The format has no offset part, so each bound is sent as its clock time in its own
        // offset.
        var encodedStart = WebUtility.UrlEncode(startTime.ToString("yyyyMMddHHmmss", AppResources.Culture));
        var encodedEnd = WebUtility.UrlEncode(endTime.ToString("yyyyMMddHHmmss", AppResources.Culture));

        string measuresUrl = Urls.Measure_GetForPeriodList;
        measuresUrl += $"?serialHex={serialHex}&start={encodedStart}&end={encodedEnd}";
        measuresUrl += $"&measureType={sensor.MeasureType}&aggregationInterval={aggregationInterval}";

        // Port and trait are optional filters that are sent only when given, so a call without
        // them does not narrow to a port or trait.
        if (sensor.Port != null)
        {
            measuresUrl += $"&sensorPort={sensor.Port.Value}";
        }
        if (!string.IsNullOrWhiteSpace(sensor.Meta))
        {
            measuresUrl += $"&trait={sensor.Meta}";
        }

        return await GetAsync<List<MeasureInfoModel>>(measuresUrl, true);
    }
}
