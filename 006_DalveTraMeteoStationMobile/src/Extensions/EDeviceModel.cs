/*
 * Converts a device's latest data using the user's measure unit settings, which are read again
 * from UserPreferencesService on every access to Settings. ConvertDataService gets the data
 * together with the device's last calibration, and its result replaces LatestData.
 */
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Settings;
using System.Collections.Generic;

namespace DalveTra.MeteoStation.Mobile.Extensions
{
    public static class EDeviceModel
    {
        public static MeasureUnitSettingsModel Settings
        {
            get => UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings;
        }

        public static void Convert(this DeviceModel model)
        {
            if (model?.LatestData != null)
            {
                var dataConverter = new ConvertDataService(Settings);
                model.LatestData = dataConverter.ConvertMeasureInfoModel(model.LatestData, model.LastCalibration);
            }
        }

        public static void Convert(this IEnumerable<DeviceModel> items)
        {
            // One converter serves the whole list, so every device uses the same settings. The
            // list itself must not be null.
            var dataConverter = new ConvertDataService(Settings);
            foreach (var deviceModel in items)
            {
                // Null devices, and devices without data, are skipped.
                if (deviceModel?.LatestData != null)
                {
                    deviceModel.LatestData = dataConverter.ConvertMeasureInfoModel
                        (deviceModel.LatestData, deviceModel.LastCalibration);
                }
            }
        }
    }
}
