/*
 * Loads device data for the app: the latest dashboard values, agro statistics, and raw
 * measurements for a time range. GetMeasuresForTable builds on GetMeasures: it requests
 * unaggregated data, then sorts it, shifts it to device-local time and converts it to the user's
 * units with calibration applied.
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
using DalveTra.MeteoStation.Web.Models.Settings;

namespace DalveTra.MeteoStation.Mobile.Services
{
    class MeteoStationService : BaseService
    {
        public MeteoStationService(string token) : base(token) { }

        public async Task<StatusModel<DashboardModel>> GetLatestMeasures(int deviceID)
        {
            var url = Urls.Device_Get;
            var model = await GetAsync<DeviceModel>(url, deviceID);

            // IsCached from the response is passed on, so the dashboard can tell cached data apart
            // from fresh data.
            return new StatusModel<DashboardModel>(DashboardModel.FromDevice(model.Data), model.IsCached);
        }

        public async Task<AgroStatistics> GetAgroStatistics(DeviceModel device)
        {
            var url = Urls.Measure_GetAgroStatistics;
            url += $"?serialHex={device.SerialHex}";

            var response = await GetAsync<AgroStatistics>(url, true);
            return response.Data;
        }

        public async Task<AgroStatistics> GetAgroStatisticsSince(DeviceModel device)
        {
            var url = Urls.Measure_GetAgroStatisticsSince;
            url += $"?serialHex={device.SerialHex}";

            var response = await GetAsync<AgroStatistics>(url, true);
            return response.Data;
        }

        /// <summary>
        /// Rows come back newest first; each key is the measurement time shifted to
        /// deviceLocalOffset, and each value is the first MeasureModel built from the converted
        /// measurement, or null if there is none.
        /// </summary>
        public async Task<IList<KeyValuePair<DateTimeOffset, MeasureModel>>> GetMeasuresForTable(string serialHex, DeviceCalibration calibration, DateTime startTime, DateTime endTime, TimeSpan deviceLocalOffset, MeasureType flags, int? sensorPort, string trait = null)
        {
            var convertorService = new ConvertDataService(UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings);
            // startTime and endTime are DateTime values converted implicitly to DateTimeOffset, so
            // their Kind decides which offset is assumed.
            var response = await GetMeasures(serialHex, startTime, endTime, new SensorIdentifier(flags, sensorPort) { Meta = trait }, AggregationInterval.NoAggregation);

            return response
                .OrderByDescending(x => x.Time)
                .Select(x => new KeyValuePair<DateTimeOffset, MeasureModel>(x.Time.ToOffset(deviceLocalOffset), MeasureModel.FromMeasureInfoModel(convertorService.ConvertMeasureInfoModel(x, calibration)).FirstOrDefault())).ToList();
        }

        /// <summary>
        /// The port and trait filters go into the query only when the sensor has them; a null port
        /// or a blank Meta leaves that parameter out.
        /// </summary>
        public async Task<List<MeasureInfoModel>> GetMeasures(string serialHex, DateTimeOffset startTime, DateTimeOffset endTime, SensorIdentifier sensor, AggregationInterval aggregationInterval)
        {
            // The 14-digit format holds the clock time in the value's own offset but not the
            // offset itself, so the caller's offset decides which instant the server sees.
            var start = WebUtility.UrlEncode(startTime.ToString("yyyyMMddHHmmss", AppResources.Culture));
            var end = WebUtility.UrlEncode(endTime.ToString("yyyyMMddHHmmss", AppResources.Culture));
            
            var url = Urls.Measure_GetForPeriod;
            url += "?serialHex=" + serialHex + "&start=" + start + "&end=" + end;
            url += $"&measureType={sensor.MeasureType}&aggregationInterval={aggregationInterval}";

            if (sensor.Port.HasValue)
            {
                url += $"&sensorPort={sensor.Port.Value}";
            }

            if (!string.IsNullOrWhiteSpace(sensor.Meta))
            {
                url += $"&trait={sensor.Meta}";
            }

            var response = await GetAsync<List<MeasureInfoModel>>(url, bypassCache: true);
            return response.Data;
        }
    }
}
