/*
 * Wraps the alarm endpoints of the station's web API for the mobile app, optionally scoped to one
 * device given at construction. Reads go through the base class's GetAsync, most with caching
 * allowed. Each write goes through PostAsync and first invalidates the cached entries it would
 * make stale: the single-trigger entry and the device and unscoped index lists. Most single-alarm
 * calls unwrap the response to its Data or null. The bulk calls return the full status wrapper.
 * Mock methods build fixed sample groups with units taken from user preferences.
 */
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Models.Alarm;
using DalveTra.MeteoStation.Mobile.Services.Cache;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Alarm;
using DalveTra.MeteoStation.Web.Models.Enum;
using Settings = DalveTra.MeteoStation.Web.Models.Alarm.Settings;

namespace DalveTra.MeteoStation.Mobile.Services;

class AlarmService : BaseService
{
    /// <summary>
    /// Null means the service is not tied to one device. In that case Index, ResetAll, ActivateAll,
    /// DeactivateAll and AttendAll use the unscoped index URL or send null.
    /// </summary>
    public int? DeviceID { get; }

    /// <summary>
    /// Overrides the base class's per-URL TTL table. Only the pending-alarm count URL gets an
    /// entry, five seconds, so that frequently polled count is kept only briefly.
    /// </summary>
    protected override Dictionary<string, TimeSpan> TTLs { get; } = new Dictionary<string, TimeSpan>
    {
        [Urls.Alarm_Pending] = TimeSpan.FromSeconds(5)
    };

    public AlarmService(string token, int? deviceID = null) : base(token)
    {
        DeviceID = deviceID;
    }

    public async Task<StatusModel<IEnumerable<DeviceAlarm>>> Index()
    {
        // Returns the whole StatusModel rather than just Data, so callers can inspect the response
        // status as well as the list.
        return await GetAsync<IEnumerable<DeviceAlarm>>(GetIndexUrl(DeviceID), allowCache: true);
    }

    public async Task<Settings> Get(int triggerID)
    {
        // A null response or null Data both yield null to the caller.
        var response = await GetAsync<Settings>(GetAlarmUrl(triggerID), allowCache: true);
        return response?.Data;
    }

    public async Task<Settings> Edit(int triggerID, Settings settings)
    {
        // Invalidation runs before the POST is sent, so the cached entries are dropped even when
        // the request then fails. The next Get or Index refetches from the server.
        InvalidateAlarmCache(triggerID);
        // triggerID and the settings are both passed to PostAsync.
        var response = await PostAsync<Settings>(Urls.Alarm_Edit, triggerID, settings);
        return response?.Data;
    }

    public async Task<IEnumerable<Event>> History(EventFilter filter)
    {
        // The filter is sent as a POST body. Filtered history is never read from the cache.
        var response = await PostAsync<IEnumerable<Event>>(Urls.Alarm_History, filter);
        return response?.Data;
    }

    public async Task<IEnumerable<Event>> History(int triggerID)
    {
        // Per-trigger history is fetched with caching disabled, so a freshly attended or reset
        // event shows up immediately.
        var response = await GetAsync<IEnumerable<Event>>($"{Urls.Alarm_History}/{triggerID}", allowCache: false);
        return response?.Data;
    }

    public async Task<IEnumerable<DeviceModel>> IndexDevices()
    {
        var response = await GetAsync<IEnumerable<DeviceModel>>(Urls.Alarm_Devices, allowCache: true);
        return response?.Data;
    }

    public async Task<IEnumerable<Settings>> IndexTemplates()
    {
        var response = await GetAsync<IEnumerable<Settings>>(Urls.Alarm_Templates, allowCache: true);
        return response?.Data;
    }

    public async Task<EventFilterOptions> IndexFilterOptions()
    {
        var response = await GetAsync<EventFilterOptions>(Urls.Alarm_FilterOptions, allowCache: true);
        return response?.Data;
    }

    /// <summary>
    /// Mute, Unmute, Activate, Deactivate and Reset share one shape: invalidate this trigger and
    /// the index, POST the trigger id, and return the updated settings or null.
    /// </summary>
    public async Task<Settings> Mute(int triggerID)
    {
        InvalidateAlarmCache(triggerID);
        var response = await PostAsync<Settings>(Urls.Alarm_Mute, triggerID);
        return response?.Data;
    }

    public async Task<Settings> Unmute(int triggerID)
    {
        InvalidateAlarmCache(triggerID);
        var response = await PostAsync<Settings>(Urls.Alarm_Unmute, triggerID);
        return response?.Data;
    }

    public async Task<Settings> Activate(int triggerID)
    {
        InvalidateAlarmCache(triggerID);
        var response = await PostAsync<Settings>(Urls.Alarm_Activate, triggerID);
        return response?.Data;
    }

    public async Task<Settings> Deactivate(int triggerID)
    {
        InvalidateAlarmCache(triggerID);
        var response = await PostAsync<Settings>(Urls.Alarm_Deactivate, triggerID);
        return response?.Data;
    }

    public async Task<Settings> Reset(int triggerID)
    {
        InvalidateAlarmCache(triggerID);
        var response = await PostAsync<Settings>(Urls.Alarm_Reset, triggerID);
        return response?.Data;
    }

    /// <summary>
    /// Bulk operations touch every alarm in scope, so only the index lists are invalidated.
    /// Per-trigger entries cached by Get are left in place.
    /// </summary>
    public async Task<StatusModel<IEnumerable<DeviceAlarm>>> ResetAll()
    {
        InvalidateIndexCache(DeviceID);
        // DeviceID may be null here and is sent as is.
        return await PostAsync<IEnumerable<DeviceAlarm>>(Urls.Alarm_ResetAll, DeviceID);
    }

    public async Task<StatusModel<IEnumerable<DeviceAlarm>>> ActivateAll()
    {
        InvalidateIndexCache(DeviceID);
        return await PostAsync<IEnumerable<DeviceAlarm>>(Urls.Alarm_ActivateAll, DeviceID);
    }

    public async Task<StatusModel<IEnumerable<DeviceAlarm>>> DeactivateAll()
    {
        InvalidateIndexCache(DeviceID);
        return await PostAsync<IEnumerable<DeviceAlarm>>(Urls.Alarm_DeactivateAll, DeviceID);
    }

    public async Task<int?> GetPendingAlarms()
    {
        var response = await GetAsync<int?>(Urls.Alarm_Pending, allowCache: true);
        return response?.Data;
    }

    public async Task<StatusModel> Attend(int triggerID)
    {
        InvalidateAlarmCache(triggerID);

        // Returns the wrapper without unwrapping Data.
        return await PostAsync<Settings>(Urls.Alarm_Attend, triggerID);
    }

    public async Task<StatusModel> AttendAll()
    {
        InvalidateIndexCache(DeviceID);

        return await PostAsync<IEnumerable<DeviceAlarm>>(Urls.Alarm_AttendAll, DeviceID);
    }

    /// <summary>
    /// Removes the Get entry for this trigger, then both index lists for the service's DeviceID. An
    /// edit to one alarm changes how it appears in the lists.
    /// </summary>
    public void InvalidateAlarmCache(int id)
    {
        AkavacheCache.Instance.Invalidate(GetAlarmUrl(id));
        InvalidateIndexCache(DeviceID);
    }

    /// <summary>
    /// With an id, both the device-scoped list and the unscoped list are cleared. For example, id 7
    /// clears "{Alarm_Index}/7" and Alarm_Index. With no id, only Alarm_Index is cleared.
    /// </summary>
    public void InvalidateIndexCache(int? id = null)
    {
        if (id != null) AkavacheCache.Instance.Invalidate(GetIndexUrl((int)id));
        AkavacheCache.Instance.Invalidate(Urls.Alarm_Index);
    }

    /// <summary>
    /// Must build the same strings used when caching in Index, or invalidation would miss the
    /// cached entry.
    /// </summary>
    private string GetIndexUrl(int? id) => id != null ? $"{Urls.Alarm_Index}/{id}" : Urls.Alarm_Index;

    private string GetAlarmUrl(int id) => $"{Urls.Alarm_Get}/{id}";

    public async Task<IEnumerable<object>> IndexMock()
    {
        return MockGroups();
    }

    public async Task<IEnumerable<object>> IndexMock(int deviceID)
    {
        // deviceID is not read. The sample group items are returned regardless of which device is
        // given.
        return MockGroupItems();
    }

    public IEnumerable<object> MockGroupItems()
    {
        // The unit comes from user preferences, so the sample values display in the user's chosen
        // temperature unit.
        string _temperatureUnit = UserPreferencesService.Instance.GetMeasureUnit(MeasureType.AirTemperature);
        
        // Range(1, 5) gives five items, but the index i runs 0 to 4 and drives each item.
        // ValueText is "0" to "4", the timestamps fall 0 to 4 days ago, and AlertLevel cycles i %
        // 4, giving 0, 1, 2, 3, 0.
        return Enumerable.Range(1, 5).Select((x, i) => new GroupItemModel {
                ValueText = i.ToString(),
                Timestamp = DateTime.Now.AddDays(-i),
                MeasureType = MeasureType.AirTemperature,
                MeasureUnit = _temperatureUnit,
                AlertLevel = (AlertLevel)(i % 4),
        }).Select(x => x);
    }
    /// <summary>
    /// Returns five fixed groups: air temperature, earth temperature, precipitation and two frost
    /// items. Descriptions are formatted from localized strings with a threshold and the preferred
    /// unit.
    /// </summary>
    public IEnumerable<GroupItemModel> MockGroups()
    {
        string _temperatureUnit = UserPreferencesService.Instance.GetMeasureUnit(MeasureType.AirTemperature);
        string _precipitationUnit = UserPreferencesService.Instance.GetMeasureUnit(MeasureType.Precipitation);
        // Both thresholds are 10. They are appended to the unit, for example "10" plus the
        // temperature unit, and inserted into the localized description format.
        var airTemperatureThreshold = new decimal(10);
        var earthTemperatureThreshold = new decimal(10);
        return new GroupItemModel[]
        {
            new GroupItemModel
            {
                ValueText = 23.ToString(),
                Description = string.Format(Localization.Text.Common.AirTemperatureDailyAverageAbove, airTemperatureThreshold.ToString() + _temperatureUnit),
                Image = "AirTemperatureDailyAverage",
                Timestamp = DateTime.Now.AddDays(-1),
                MeasureUnit = _temperatureUnit,
                MeasureType = MeasureType.AirTemperature,
                AlertLevel = AlertLevel.Normal,
                IsActive = true
            },
            new GroupItemModel
            {
                ValueText = 11.ToString(),
                Description = string.Format(Localization.Text.Common.EarthTemperatureDailyAverageAbove, earthTemperatureThreshold.ToString() + _temperatureUnit),
                Image = "AirTemperatureDailyAverage",
                Timestamp = DateTime.Now.AddDays(-1),
                MeasureUnit = _temperatureUnit,
                MeasureType = MeasureType.EarthTemperature
            },
            new GroupItemModel
            {
                ValueText = 40.ToString(),
                Description = Localization.Text.Common.PrecipitationIntensive,
                Image = "Precipitation",
                Timestamp = DateTime.Now.AddDays(-12),
                MeasureUnit = _precipitationUnit,
                MeasureType = MeasureType.Precipitation,
                AlertLevel = AlertLevel.Warning
            },
            new GroupItemModel
            {
                ValueText = (-1).ToString(),
                Image = "Frost",
                Timestamp = DateTime.Now.AddDays(-200),
                MeasureUnit = _temperatureUnit,
                MeasureType = MeasureType.AirTemperature,
                AlertLevel = AlertLevel.Warning,
                IsActive = true
            },
            new GroupItemModel
            {
                ValueText = (-4).ToString(),
                Image = "FrostShift",
                Timestamp = DateTime.Now.AddDays(-2),
                MeasureUnit = _temperatureUnit,
                MeasureType = MeasureType.AirTemperature,
                AlertLevel = AlertLevel.Critical,
                IsActive = true
            }
        };
    }
}
