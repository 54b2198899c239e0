/*
 * Converts the latest measurement data of one device, or of each device in a list, to the user's
 * chosen measure units. Each LatestData is replaced with the converted result, and the device's
 * last calibration is passed along.
 */
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Settings;
using System.Collections.Generic;

namespace DalveTra.MeteoStation.Mobile.Extensions;

public static class EDeviceModel
{
    /// <summary>
    /// Read from the preferences singleton on every access, so each conversion uses the units set
    /// at that moment.
    /// </summary>
    public static MeasureUnitSettingsModel Settings => UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings;

    public static void Convert(this DeviceModel model)
    {
        if (model?.LatestData is not null)
        {
            var convertDataService = new ConvertDataService(Settings);
            model.LatestData = convertDataService.ConvertMeasureInfoModel(model.LatestData, model.LastCalibration);
        }
    }
    public static void Convert(this IEnumerable<DeviceModel> items)
    {
        var convertDataService = new ConvertDataService(Settings);
        foreach (var item in items)
        {
            if (item?.LatestData is not null)
            {
                item.LatestData = convertDataService.ConvertMeasureInfoModel(item.LatestData, item.LastCalibration);
            }
        }
    }
}
