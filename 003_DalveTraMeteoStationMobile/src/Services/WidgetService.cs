/*
 * Builds and caches the data that home-screen widgets show: device metadata, a count of explicitly
 * accessible devices, and per-device current measurements with forecasts. Each is stored as JSON
 * in ILocalStorage under the "widget_current." prefix. Web results pass through Save, which
 * filters devices and builds items with GetModel. It then merges them with the previously cached
 * items through MergeMeasurements, overlays any fresh forecast, and writes the result with
 * Save(CurrentResponse). SaveAndRefresh does this in the background after a device fetch, then
 * asks the widget manager to redraw. Refresh re-fetches one widget's devices without touching the
 * stored metadata. GetDevices, GetMeasurements, GetMeasurement and HasAutomaticUpdate read the
 * stored entries back.
 */
using Microsoft.Maui.Controls;
using Newtonsoft.Json;

using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Models.Measurement;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.Utility;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Enum;
using DalveTra.MeteoStation.Web.Models.Settings;
using DalveTra.MeteoStation.Web.Models.Widget;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

using DeviceModel = DalveTra.MeteoStation.Web.Models.DeviceModel;
using WidgetDeviceModel = DalveTra.MeteoStation.Web.Models.Widget.DeviceModel;

namespace DalveTra.MeteoStation.Mobile.Services;

public class WidgetService
{
    //==== FIELDS ==============================================================
    private const string prefix = "widget_current.";
    /// <summary>
    /// Explicity accessible device count
    /// </summary>
    private const string key_exlicit_count = "xc";
    /// <summary>
    /// Devices meta data
    /// </summary>
    private const string key_devices = "devices";
    /// <summary>
    /// Measurements
    /// </summary>
    private const string key_measurements = "measurements";

    /// <summary>
    /// Nested HTTP client for the widget endpoints; it is set only by the bearer-token constructor,
    /// so Refresh needs an instance built that way.
    /// </summary>
    private WidgetWebService widgetService;

    /// <summary>
    /// Created from the same bearer token as widgetService in the second constructor; the first
    /// constructor leaves it null.
    /// </summary>
    private DeviceService deviceService;


    /// <summary>
    /// Key-value store holding the three prefixed entries: devices metadata, explicit count and
    /// measurements.
    /// </summary>
    private ILocalStorage localStorage;

    /// <summary>
    /// Indicates that the app opened from Receptor and the last launch was preview action.
    /// When in state, the widget forecast data should be sent in produce results
    /// </summary>
    public static bool HasPendingPreview { get; private set; } = false;

    /// <summary>
    /// Static, so it is shared by every instance. The read-merge-write sequence in Save therefore
    /// cannot interleave between, for example, a background SaveAndRefresh instance and a Refresh
    /// caller.
    /// </summary>
    private static readonly object syncRoot = new object();

    //==== PUBLIC METHODS =======================================================
    public static void SetPendingPreview()
        => HasPendingPreview = true;

    public  static void ResetPendingPreview ()
        => HasPendingPreview = false;

    //==== CONSTRUCTORS ========================================================
    public WidgetService(ILocalStorage localStorageService)
    {
        // Instances built here have no web clients, so they can read and save cached data but must
        // not call Refresh.
        localStorage = localStorageService;
    }

    public WidgetService(string bearerToken, ILocalStorage localStorageService)
    {
        deviceService = new DeviceService(bearerToken);
        widgetService = new WidgetWebService(bearerToken);
        localStorage = localStorageService;
    }

    //==== METHODS =============================================================
    internal static JsonSerializerSettings JsonSerializerSettings = new JsonSerializerSettings
    {
        DefaultValueHandling = DefaultValueHandling.Ignore,
        NullValueHandling = NullValueHandling.Ignore
    };



    /// <summary>
    /// Returns the latest data time as a short time string in the current culture. When the device
    /// has a position, the time is shifted to its local offset in minutes, so 14:05 UTC with offset
    /// 120 is shown as 16:05. Without latest data it returns an empty string.
    /// </summary>
    private static string GetTimeString(DeviceModel device)
    {
        if (device.LatestData != null)
        {
            var dt = device.LatestData.Time;
            if (device.LastPosition != null)
            {
                dt = dt.ToOffset(TimeSpan.FromMinutes(device.LastPosition.LocalTimeZoneOffset));
            }
            // DateTime drops the offset but keeps the shifted wall-clock value, which is what gets
            // formatted.
            return dt.DateTime.ToString("t");
        }

        return string.Empty;
    }

    /// <summary>
    /// Update widget measure data using the specific widget setting
    /// </summary>
    public async Task Refresh(CurrentSetting setting)
    {
        // The widget's stored bit set is reinterpreted as MeasureType flags; null means the
        // request carries no MeasureTypes filter.
        var measureType = (MeasureType?)setting.MeasurementTypes;

        var deviceResult = await widgetService.GetDevices(setting.Devices, measureType);
        // Only this widget's setting is passed, so the merge treats only its devices as
        // configured. isMeasurementRefresh true keeps the stored metadata and explicit count, and
        // cached items for other devices are appended back. No forecast is passed, so existing
        // forecasts survive only through the cache merge.
        Save(
            new[] { setting },
            deviceResult,
            null,
            true);
    }
    //==== STATIC METHODS ======================================================
    public static void SaveAndRefresh(StatusModel<DevicesModel> deviceResult)
    {
        // Only successful, non-cached device results trigger a rewrite, so a cached server
        // response never overwrites the widget cache.
        if (deviceResult != null && deviceResult.Success && !deviceResult.IsCached)
        {
            if (deviceResult.Data?.Items != null)
            {

                // The work is handed to ETask.Run and is not awaited, so SaveAndRefresh returns
                // before anything is saved.
                ETask.Run(async () =>
                {
                    // A static method has no instance storage, so the store is resolved from the
                    // dependency container.
                    var localStorage = DependencyService.Get<ILocalStorage>();



                    // A fresh instance with the session token is needed because its nested web
                    // client fetches the forecast below.
                    var widgetService = new WidgetService(TokenServiceHelper.SessionToken, localStorage);
                    var widgetManager = DependencyService.Get<IWidgetManager>();
                    var widgetSettings = widgetManager.GetSettingsAll();

                    StatusModel<CurrentResponse> forecastResult = null;
                    // A forecast is requested only when the widget settings yield at least one
                    // device; otherwise forecastResult stays null and Save falls back to cached
                    // forecasts.
                    var availableDevice = ECurrentSettings.GetDevices(widgetSettings);

                    if (availableDevice.Any())
                        forecastResult = await widgetService.widgetService.GetForecast(availableDevice.ToArray());

                    // A full save (isMeasurementRefresh false), so device metadata and the
                    // explicit count are rewritten too.
                    widgetService.Save(widgetSettings, deviceResult, forecastResult);

                    // Widgets are redrawn only when at least one widget setting exists.
                    if (widgetSettings.Any())
                        await widgetManager.UpdateAll();
                });
            }
        }
    }


    private static bool IsImplicitlyAccessible(DeviceModel x) => x.IsAccessible;

    /// <summary>
    /// A device counts as explicit when it is owned or supervised, or when its grant type is
    /// LimitedRead or higher in enum order. The number of such devices is stored under the "xc"
    /// key.
    /// </summary>
    private static bool IsExplicitlyAccessible(DeviceModel x) =>
        x.IsOwned || x.IsSupervised || (x.GrantType != null && x.GrantType >= GrantType.LimitedRead);

    /// <summary>
    /// Saves widget data
    /// </summary>
    /// <param name="forecastResult">Forecast response</param>
    /// <remarks>When not data available, the result from recepctor app will result in an exception</remarks>
    public void Save(
        IEnumerable<CurrentSetting> widgetSettings,
        StatusModel<DevicesModel> devicesResult,
        StatusModel<CurrentResponse> forecastResult = null,
        bool isMeasurementRefresh = false)
    {

        // Skips only when both results are cached. A null forecastResult makes the second test
        // false, so a fresh device result alone still proceeds.
        if (devicesResult?.IsCached == true && forecastResult?.IsCached == true)
            return;

        if (devicesResult != null && devicesResult.Success)
        {
            if (devicesResult.Data?.Items != null)
            {
                lock (syncRoot)
                {
                    // Devices without a last position or without implicit access are dropped
                    // before anything is stored or built.
                    var devices = devicesResult.Data.Items
                        .Where(x => x.LastPosition != null)
                        .Where(IsImplicitlyAccessible)
                        .ToArray();

                    // Metadata and the explicit count are written only on full saves; a
                    // measurement refresh leaves them as they were.
                    if (isMeasurementRefresh is false)
                    {
                        var metaJson = JsonConvert.SerializeObject(
                            devices.Select(GetWidgetDeviceModel).ToArray(), JsonSerializerSettings);

                        localStorage.Save(prefix + key_devices, metaJson);

                        // Example: of three kept devices, one owned and one with a read-only grant
                        // below LimitedRead, the stored count is "1". HasAutomaticUpdate later
                        // reads it back.
                        var explicitCount = devices.Count(IsExplicitlyAccessible);

                        localStorage.Save(prefix + key_exlicit_count, explicitCount.ToString());
                    }

                    // Null propagation yields null settings when preferences are not loaded, and
                    // that null is passed on to unit conversion as is.
                    var settings = UserPreferencesService.Instance?.UserPreferences?.MeasureUnitSettings;

                    // Maps each device ID to the union of measurement types of every widget that
                    // shows it. Widgets with no types are dropped from the union, so a device used
                    // only by such widgets gets null and the default set is shown.
                    var deviceWidgetSensorSet = widgetSettings
                        .SelectMany(x => x.Devices.Select(z => new KeyValuePair<int, uint?>(z, x.MeasurementTypes)))
                        .GroupBy(x => x.Key)
                        .ToDictionary(
                            g => g.Key,
                            g => MeasureModel.Aggregate(
                                g.Where(z => z.Value.HasValue)
                                    .Select(z => (MeasureType)z.Value.Value).ToArray())
                        );

                    // prepare measurements
                    var measurements = devices
                        .Select(x => GetModel(x, settings, deviceWidgetSensorSet.ContainsKey(x.ID) ? deviceWidgetSensorSet[x.ID] : null))
                        .ToArray();

                    /* NOTE-1
                     * Merge changes step by step
                     * from highest to the lower level
                     * Replace the items those appeared in devices setting
                     * 
                     * Merge with the items from cached data:
                     *     ADD sensors those were not included in the new data
                     *     ADD source items and forecast those were not included in new data
                     */

                    var deviceIDs = deviceWidgetSensorSet.Keys;

                    // When nothing is cached, this returns an empty item array, so the merge below
                    // works on a first run.
                    var localDevices = GetMeasurements();

                    // Example refresh: the widget shows devices {1,2} and the cache holds 1, 2 and
                    // 3. Fresh items 1 and 2 get missing sensors and forecasts from the cache, and
                    // cached item 3 is appended unchanged, so other widgets keep their data.
                    if (isMeasurementRefresh)
                    {
                        // Cached items not included in the new setting
                        var removeItems = localDevices.Items.Where(x => deviceIDs.Contains(x.ID) is false).ToArray();


                        // MEASUREMENT REFRESH
                        // Step .1
                        // Merge Sensor and forecast data from local cache with source 
                        MergeMeasurements(measurements, localDevices.Items);

                        // Step .2 replace items but their sensor and forecast data was merged in Step .1
                        measurements = measurements.Concat(removeItems).ToArray();
                    }
                    else
                    {
                        // On a full save, fresh items for devices that no widget setting
                        // references are kept as they are. Items in the settings are merged with
                        // the cache. Cached items absent from the fresh device list are dropped.
                        var removeIds = measurements.Where(x => deviceIDs.Contains(x.ID) is false).ToArray();

                        // Merge Sensor and forecast data from map item only
                        var mergeTarget = measurements.Where(x => deviceIDs.Contains(x.ID));
                        // mergeTarget is a lazy filter over the array; the merge changes the items
                        // themselves, so re-enumerating it in the Concat yields the same merged
                        // objects.
                        MergeMeasurements(mergeTarget, localDevices.Items);

                        // append map items which are not part of the device settings
                        measurements = mergeTarget.Concat(removeIds).ToArray();
                    }

                    // for non refresh calls, should also get the latest forecast data
                    if (forecastResult != null && forecastResult.Success)
                    {
                        // The fresh forecast overrides whatever the merge restored from the cache
                        // for matching devices.
                        if (forecastResult.Data?.Items != null)
                        {
                            //This will not occure if the response was from cache
                            if (forecastResult.IsCached == false)
                            {
                                // Merge using the forecast raw data
                                // For instance if there is item with index 0, sensor and forecast and got a raw forecast with index 0 and sensor different than the previous sensor,
                                // replaces the measurement forecast with the raw of index 0   but the sensor with the newly added sensor.

                                // merge widget source and sensor with forecast measurements
                                // NOTE: device measurements does not contain null forecast item (represetend with empty item list)
                                // raw forecast item may null forecast not to remove the existing (but may be undefined) forecast collection in measurement
                                foreach (var forecastItem in forecastResult.Data.Items)
                                {
                                    // Forecast items are matched by device ID. A missing device or
                                    // a null Forecasts list leaves the item's current forecasts in
                                    // place.
                                    var item = measurements.FirstOrDefault(x => x.ID == forecastItem.ID);
                                    if (item != null && forecastItem.Forecasts != null)
                                    {
                                        // Only the listed fields are copied into new ForecastModel
                                        // objects for the stored item.
                                        item.Forecasts = forecastItem.Forecasts.Select(x => new ForecastModel
                                        {
                                            Time = x.Time,
                                            Image = x.Image,
                                            AirTemperatureMax = x.AirTemperatureMax,
                                            AirTemperatureMin = x.AirTemperatureMin,
                                            Precipitation = x.Precipitation,
                                            WindSpeed = x.WindSpeed
                                        }).ToArray();
                                    }
                                }
                            }
                        }
                    }

                    // The stored timestamp comes from the device result, not from the forecast
                    // result.
                    var response = new CurrentResponse
                    {
                        Items = measurements,
                        Timestamp = devicesResult.TimeStamp.UtcDateTime
                    };

                    // The write happens inside the lock, so readers of the measurements key see a
                    // whole merged response.
                    Save(response);
                }
            }
        }
    }


    /// <summary>
    /// Mutates the fresh items in place. Sensors are unioned by Image: fresh sensors come first,
    /// then cached sensors whose Image no fresh sensor has, so fresh [T] and cached [T,P] become [T
    /// fresh, P cached]. Cached forecasts are used only when the fresh item has null forecasts; an
    /// empty array is kept.
    /// </summary>
    private static void MergeMeasurements(
        IEnumerable<CurrentItemModel> fresh,
        IEnumerable<CurrentItemModel> cache)
    {
        foreach (var freshItem in fresh)
        {
            if (freshItem is null)
                continue;

            // Null cache entries are skipped and the first cached item with the same ID is used; a
            // null cache means nothing is merged.
            var localItem = cache?.Where(x => x != null).FirstOrDefault(x => x.ID == freshItem.ID);

            if (localItem?.Sensors != null)
            {
                if (freshItem.Sensors != null)
                {
                    // Lazy, so the null filter is re-evaluated for each cached sensor checked
                    // below.
                    var freshSensors = freshItem.Sensors.Where(z => z != null);

                    var prevSensors = localItem.Sensors
                        .Where(x => x != null)
                        .Where(x => freshSensors.Any(z => z.Image == x.Image) is false);

                    freshItem.Sensors = freshItem.Sensors.Concat(prevSensors)
                        .ToArray();
                }
                else
                    freshItem.Sensors = localItem.Sensors.ToArray();
            }

            if (localItem?.Forecasts != null && freshItem.Forecasts is null)
            {
                freshItem.Forecasts = localItem.Forecasts.ToArray();
            }
        }
    }

    /// <summary>
    /// Builds the stored metadata record. Measurement types come from the device's own
    /// MeasureTypes, or else are aggregated from the keys of its latest measures. The grant type is
    /// stored as an int.
    /// </summary>
    public static WidgetDeviceModel GetWidgetDeviceModel(DeviceModel x) => new()
    {
        ID = x.ID,
        LocationName = x.LastPosition?.Name,
        MeasurementTypes = (uint?)x.MeasureTypes ??
           MeasureModel.Aggregate(x.LatestData?.Measures?.Keys.ToArray()),
        Own = x.IsOwned,
        GrantType = (int?)x.GrantType
    };

    /// <summary>
    /// Rebuilds a partial DeviceModel from the stored metadata. Only ID, location name, types,
    /// ownership and grant are set, and a missing Own becomes false.
    /// </summary>
    public static DeviceModel GetMainDeviceModel(WidgetDeviceModel x) => new()
    {
        ID = x.ID,
        LastPosition = new DevicePosition { Name = x.LocationName },
        MeasureTypes = (MeasureType?)x.MeasurementTypes,
        IsOwned = x.Own.GetValueOrDefault(),
        GrantType = (GrantType?)x.GrantType
    };

    /// <summary>
    /// Builds one widget item: the title from the position name, the local time, a forecast list
    /// when the device has forecast items, and one sensor per requested measure type that has data.
    /// </summary>
    public static CurrentItemModel GetModel(
        DeviceModel x,
        MeasureUnitSettingsModel settings,
        uint? measureTypes = null)
    {
        CurrentItemModel item = new()
        {
            ID = x.ID,
            Time = GetTimeString(x),
            Title = x.LastPosition?.Name
        };

        if (x.Forecast?.Items != null)
        {
            List<ForecastModel> forecasts = new();

            // The null-forgiving operator only silences the analyzer; the preceding check already
            // guarantees Items is not null.
            foreach (var forecastItem in x.Forecast?.Items!)
            {
                var forecast = new ForecastModel();

                forecast.Time = forecastItem.TimeSpanTitle;
                // The forecast image key is derived from the prediction code value; a missing code
                // passes null to GetImageKey.
                forecast.Image = MeasureModel.GetImageKey(MeasureType.PredictionCode,
                    forecastItem.GetSensorMeasureModel(MeasureType.PredictionCode)?.Value);

                // AirTemperature
                var airTemperatureMax = forecastItem.GetSensorMeasureModel(MeasureType.AirTemperature, AggregationMethod.Max);
                // Each forecast value is converted to the user's units only when the matching
                // sensor measure exists; otherwise the field stays unset.
                if (airTemperatureMax != null)
                {
                    var measure = MeasureModel.FromSensorMeasureModel(airTemperatureMax, settings);
                    forecast.AirTemperatureMax = measure?.Value;
                }
                var airTemperatureMin = forecastItem.GetSensorMeasureModel(MeasureType.AirTemperature, AggregationMethod.Min);
                if (airTemperatureMin != null)
                {
                    var measure = MeasureModel.FromSensorMeasureModel(airTemperatureMin, settings);
                    forecast.AirTemperatureMin = measure?.Value;
                }
                // Precipitation
                var precipitation = forecastItem.GetSensorMeasureModel(MeasureType.Precipitation);
                if (precipitation != null)
                {
                    var measure = MeasureModel.FromSensorMeasureModel(precipitation, settings);
                    forecast.Precipitation = measure?.Value;
                }
                // WindSpeed
                var windSpeed = forecastItem.GetSensorMeasureModel(MeasureType.WindSpeed);
                if (windSpeed != null)
                {
                    var measure = MeasureModel.FromSensorMeasureModel(windSpeed, settings);
                    forecast.WindSpeed = measure?.Value;
                }

                forecasts.Add(forecast);
            }

            item.Forecasts = forecasts.ToArray();
        }

        // A null measureTypes falls back to the default temperature, precipitation and wind set.
        MeasureType[] measureTypeList = GetMeasureTypeListOrDefault(measureTypes);

        // For each type, the aggregated measure is picked, converted with the device's last
        // calibration and turned into a widget model. Types without data become null and are
        // removed, so a device lacking precipitation shows only the remaining sensors.
        item.Sensors = measureTypeList
            .Select(z => GetDefaultMeasureForType(x, z, settings))
            .Select(z => MeasureModel.FromSensorMeasureModel(z, settings, x.LastCalibration)?.ToWidgetModel(settings)).Where(z => z != null)
            .ToArray();

        return item;
    }

    /// <summary>
    /// Splits a flag set into single types and orders them by MeasureModel.Order. For example, null
    /// becomes AirTemperature, Precipitation and WindSpeed in Order's sequence. Any type not listed
    /// in Order is dropped.
    /// </summary>
    public static MeasureType[] GetMeasureTypeListOrDefault(uint? value)
    {
        // Device associated measurement set or Default calendar related set
        MeasureType mtypes = ((MeasureType?)value) ?? GetDefaultMeasureTypeSet();

        // segregate Maximum source measurement collection 
        MeasureType[] measurementTypeList = MeasureModel.Segregate(mtypes).ToArray();

        // Order
        measurementTypeList = MeasureModel.Order.Where(x => measurementTypeList.Contains(x)).ToArray();

        return measurementTypeList;
    }
    /// <summary>
    /// Gets the measurement set where include the temperature and default set
    /// </summary>
    public static MeasureType GetDefaultMeasureTypeSet() =>
        /* Default set, DID NOT INCLUDE THE PREDICTION CODE
         * TEMP | PRECIP | WIND SPEED
         */
        MeasureType.AirTemperature | MeasureType.Precipitation | MeasureType.WindSpeed;

    /// <summary>
    /// Chooses the aggregation used to read the latest value. Evapotranspiration uses the total or
    /// the hourly method depending on the volumetric unit; prediction codes use their default
    /// trait; precipitation uses Sum; everything else uses None. Every branch returns null for a
    /// device without latest data.
    /// </summary>
    private static SensorMeasureModel GetDefaultMeasureForType(DeviceModel model, MeasureType measureType, MeasureUnitSettingsModel settings)
    {
        if (measureType == MeasureType.Evapotranspiration)
        {
            var method = settings?.VolumetricContentUnit == VolumetricContentUnit.MilimeterOverHectare ?
                AggregationMethod.EtoTotal :
                AggregationMethod.EtoHour;

            // Like the general branch, this and the prediction branch allow a device without
            // latest data.
            return model.LatestData?.GetSensorMeasureModel(measureType, method);
        }
        else if (measureType == MeasureType.PredictionCode
            || measureType == MeasureType.PredictionDayCode
            || measureType == MeasureType.PredictionNightCode)
        {
            var trait = MeasureModel.GetDefaultTrait(measureType);
            return model.LatestData?.GetSensorMeasureModel(measureType, trait);
        }
        else
        {
            var method = measureType == MeasureType.Precipitation ? AggregationMethod.Sum : AggregationMethod.None;

            return model.LatestData?.GetSensorMeasureModel(measureType, method);
        }
    }

    //==== METHODS =============================================================
    /// <summary>
    /// Saves widget data
    /// </summary>
    public void Save(CurrentResponse data)
    {
        // Default values and nulls are omitted from the JSON, so GetMeasurements must tolerate
        // missing fields such as Items.
        var measureJson = JsonConvert.SerializeObject(data, JsonSerializerSettings);
        localStorage.Save(prefix + key_measurements, measureJson);
    }

    // Indicates widget automatic update setting is configured for a widget instance
    public bool HasAutomaticUpdate()
    {
        // True only when the stored count parses as an int and is positive; a missing or
        // unparsable entry gives false.
        return int.TryParse(localStorage.Load(prefix + key_exlicit_count), out var count) && count > 0;
    }

    /// <summary>
    /// Gets available cached widget devices
    /// </summary>
    public WidgetDeviceModel[] GetDevices()
    {
        // Returns an empty array when nothing is stored or the JSON does not parse.
        var json = localStorage.Load(prefix + key_devices);
        if (string.IsNullOrWhiteSpace(json) == false)
        {
            try
            {
                return JsonConvert.DeserializeObject<WidgetDeviceModel[]>(json);
            }
            catch (Exception)
            {
                // Malformed JSON pauses an attached debugger; execution then continues to the
                // empty result.
                Debugger.Break();
            }
        }

        return new WidgetDeviceModel[0];
    }

    public CurrentResponse GetMeasurements()
    {
        // Always returns a response with non-null Items, so callers and the merge in Save can
        // enumerate it directly.
        var json = localStorage.Load(prefix + key_measurements);
        if (string.IsNullOrWhiteSpace(json) == false)
        {
            try
            {
                var response = JsonConvert.DeserializeObject<CurrentResponse>(json);
                if (response != null)
                {
                    // Items may be absent because serialization omits nulls and defaults.
                    if (response.Items == null)
                        response.Items = new CurrentItemModel[0];

                    return response;
                }
            }
            catch (Exception)
            {
                Debugger.Break();
            }
        }

        return new CurrentResponse
        {
            Items = new CurrentItemModel[0]
        };
    }

    public CurrentItemModel GetMeasurement(int? deviceId)
    {
        // A null entry matches only when deviceId is null; otherwise the first item with an equal
        // ID is returned.
        return GetMeasurements()
            ?.Items?.FirstOrDefault(x => (x is null) ? (deviceId is null) : x.ID == deviceId);
    }

    /// <summary>
    /// Creates non aggregated forecast preview model 
    /// </summary>
    /// <returns>An Array with single item with texts instead of values</returns>
    public static ForecastModel[] GetForecastPreviewModel() => new ForecastModel[] {new ForecastTextModel
    {
        // The preview shows labels instead of values, with a fixed image key and dashes for
        // precipitation and wind.
        Time = Localization.Text.Common.Forecast,
        Image = "w01",
        AirTemperatureMax = Localization.Text.Common.AirTemperatureMaximum,
        AirTemperatureMin = Localization.Text.Common.AirTemperatureMinimum,
        Precipitation = "-",
        WindSpeed = "-"
    }};

    /// <summary>
    /// /Converts value to local unit system 
    /// </summary>
    public static CurrentItemModel Convert(ConvertDataService convertor, CurrentItemModel item)
    {
        // Each forecast is replaced by its text form in the converter's units; a null item or null
        // forecasts pass through unchanged.
        if (item != null && item.Forecasts != null)
            item.Forecasts = item.Forecasts.Select(x => Convert(convertor, x)).ToArray();

        return item;
    }

    public static ForecastTextModel Convert(ConvertDataService convertor, ForecastModel item)
    {
        if (item is null)
            return null;

        // The converter yields raw sensor measures for the forecast; nulls are dropped before each
        // is turned into a MeasureModel.
        var raw = convertor.ConvertWidgetForecast(item);

        var items = raw
            .Where(x => x != null)
            .ToArray()
            .Select(x => MeasureModel.FromSensorMeasureModel(x, convertor.MeasureUnitSettings))
            .ToArray();

        // Each text field takes the first converted measure of its type, and temperature is also
        // matched by its Max or Min aggregation. Probability is formatted as a percent with one
        // optional decimal, so 0.375 gives "37.5%" and 0.4 gives "40%".
        return new ForecastTextModel
        {
            Time = item.Time,
            Image = item.Image,
            AirTemperatureMax = items.FirstOrDefault(x =>
                x.MeasureType == MeasureType.AirTemperature &&
                x.AggregationMethod.GetValueOrDefault() == AggregationMethod.Max)?.ValueTextInForecast,
            AirTemperatureMin = items.FirstOrDefault(x =>
                x.MeasureType == MeasureType.AirTemperature &&
                x.AggregationMethod.GetValueOrDefault() == AggregationMethod.Min)?.ValueTextInForecast,
            WindSpeed = items.FirstOrDefault(x => x.MeasureType == MeasureType.WindSpeed)?.ValueTextInForecast,
            Precipitation = items.FirstOrDefault(x => x.MeasureType == MeasureType.Precipitation)?.ValueTextInForecast,
            PrecipitationProbability = item.PrecipitationProbability is null ?
                null :
                item.PrecipitationProbability.Value.ToString("0.#%"),
            AirTemperatureUnit = MeasureUnits.Instance.Get(
                MeasureType.AirTemperature,
                convertor.MeasureUnitSettings),
            PrecipitationUnit = MeasureUnits.Instance.Get(
                MeasureType.Precipitation,
                convertor.MeasureUnitSettings),
            WindSpeedUnit = MeasureUnits.Instance.Get(
                MeasureType.WindSpeed,
                convertor.MeasureUnitSettings)
        };
    }

    //==== NESTED TYPES ========================================================
    private class WidgetWebService : BaseService
    {
        /// <summary>
        /// The bearer token is passed to BaseService.
        /// </summary>
        public WidgetWebService(string bearerToken) : base(bearerToken)
        {
        }

        /// <summary>
        /// Each ID becomes an "id=" parameter joined by "&amp;", so {5,7} gives "?id=5&amp;id=7";
        /// an empty array leaves only "?".
        /// </summary>
        public async Task<StatusModel<DevicesModel>> GetDevices(params int[] ids)
        {
            var query = string.Join("&", ids.Select(x => $"id={x}"));

            var result = await GetAsync<DevicesModel>(Urls.WidgetCurrent_Device + "?" + query, true);
            DeviceService.PostProcess(result);
            return result;
        }

        public async Task<StatusModel<DevicesModel>> GetDevices(int[] ids, MeasureType? measureTypes)
        {
            var query = string.Join("&", ids.Select(x => $"id={x}"));

            // The type filter is appended as its unsigned flag value, so ids {5,7} with flags 6
            // give "id=5&id=7&MeasureTypes=6".
            if (measureTypes.HasValue)
                query = string.Join("&", query, $"MeasureTypes={(uint)measureTypes.Value}");

            var result = await GetAsync<DevicesModel>(Urls.WidgetCurrent_Device + "?" + query, true);
            DeviceService.PostProcess(result);
            return result;
        }

        public async Task<StatusModel<CurrentResponse>> GetForecast(params int[] ids)
        {
            var query = string.Join("&", ids.Select(x => $"id={x}"));

            // Unlike the device requests, the forecast result is returned without
            // DeviceService.PostProcess.
            return await GetAsync<CurrentResponse>(Urls.WidgetCurrent_Forecast + "?" + query, true);
        }
    }
}
