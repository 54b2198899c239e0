/*
 * Builds the dashboard data for one device. The latest readings are converted into the user's
 * preferred units and turned into measure models, and each measure is colored by the first value
 * region its value falls in. The reading time is shifted to the device's local offset, and the
 * permission flags are copied over.
 */
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.Models.Measurement;

internal class DashboardModel
{
    public DeviceModel Device { get; set; }

    public DeviceCalibration Calibration { get; set; }

    public DateTimeOffset? Time { get; set; }

    public string DisplayName { get; set; }

    public ICollection<IMeasureModel> Measures { get; set; }

    public bool IsOwned { get; set; }

    public bool IsExportAllowed { get; set; }

    public bool IsAlarmAllowed { get; set; }

    public bool IsRemoteControlAllowed { get; set; }

    public int PendingAlarmsCount { get; set; }

    /// <summary>
    /// A null device still returns a dashboard, with every flag false and a zero alarm count. When
    /// conversion yields no latest data, Time and Measures stay null, but the flags are still
    /// copied.
    /// </summary>
    public static DashboardModel FromDevice(DeviceModel device)
    {
        var dashboard = new DashboardModel();
        dashboard.Device = device;

        if (device is not null)
        {
            // The converter uses the measure unit settings from the shared preferences instance,
            // so the region bounds below are compared against converted values.
            var svc = new ConvertDataService(UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings);
            var latest = svc.ConvertMeasureInfoModel(device.LatestData, device.LastCalibration);

            if (latest is not null)
            {
                var local = TimeSpan.FromMinutes(device.LastPosition?.LocalTimeZoneOffset ?? 0);
                // Calibration is set on the converted data before that data is passed to
                // FromMeasureInfoModel.
                latest.Calibration = device.LastCalibration;

                var measures = MeasureModel.FromMeasureInfoModel(latest);

                if (device.ValueRegionDefinitions is not null)
                {
                    foreach (var item in device.ValueRegionDefinitions)
                    {
                        var sensor = SensorIdentifier.Parse(item.Key);
                        // A measure with no port or trait is checked against the identifier's own
                        // port or meta value in place of its own.
                        var matches = measures.Where(x => sensor.Matches(x.MeasureType, x.SensorPort ?? sensor.Port, x.Trait ?? sensor.Meta));

                        foreach (var match in matches)
                        {
                            // The first definition whose range holds the value wins. A missing
                            // bound is replaced by the value itself, so the range is open on that
                            // side: min 10, max null and value 15 give 10 <= 15 <= 15, a match.
                            var definition = item.Value.FirstOrDefault(x =>
                            {
                                var minValue = x.MinValue ?? match.Value;
                                var maxValue = x.MaxValue ?? match.Value;
                                return minValue <= match.Value && match.Value <= maxValue;
                            });

                            if (definition is not null)
                            {
                                if (Color.TryParse(definition.Color, out var color))
                                {
                                    match.AlertFadeColor = color;
                                }

                                // The CssClass text is also tried as a color, here for the stripe.
                                // If either text fails to parse, that color is left unchanged.
                                if (Color.TryParse(definition.CssClass, out var stripeColor))
                                {
                                    match.AlertStripeColor = stripeColor;
                                }
                            }
                        }
                    }
                }

                // The offset is in minutes, so 120 gives +02:00. A device without a position shows
                // the time at offset zero.
                dashboard.Time = latest.Time.ToOffset(local);
                dashboard.Measures = measures.ToArray();
            }

            dashboard.IsExportAllowed = device.IsExportAllowed;
            dashboard.IsAlarmAllowed = device.IsAlarmAllowed;
            dashboard.IsRemoteControlAllowed = device.IsRemoteControlAllowed;
            dashboard.IsOwned = device.IsOwned;
            dashboard.PendingAlarmsCount = device?.Alarm?.PendingCount ?? 0;
        }

        return dashboard;
    }
}
