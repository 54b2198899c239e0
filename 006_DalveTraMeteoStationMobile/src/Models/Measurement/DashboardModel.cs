/*
 * Builds the dashboard view of one device from its latest data. FromDevice converts that data into
 * the user's preferred measure units with the device's last calibration applied, turns it into
 * display measures, and copies the device's permission flags.
 */
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalveTra.MeteoStation.Mobile.Models.Measurement
{
    /// <summary>
    /// Model for measurements' list view.
    /// </summary>
    internal class DashboardModel
    {
        public DeviceModel? Device { get; set; }

        public DeviceCalibration? Calibration { get; set; }

        public DateTimeOffset? Time { get; set; }

        ///<summary>
        /// Name of the DevcieModel with first letter capitalized.
        ///</summary>
        public string DisplayName { get; set; }

        public ICollection<IMeasureModel> Measures { get; set; }
        
        public bool IsOwned { get; set; }
        public bool IsExportAllowed { get; set; }
        public bool IsAlarmAllowed { get; set; }
        public bool IsRemoteControlAllowed { get; set; }
        public int PendingAlarmsCount { get; set; }

        public static DashboardModel FromDevice(DeviceModel device)
        {
            // The converter is built from the current user preferences each time, so a change in
            // unit settings takes effect on the next call.
            var converter = new ConvertDataService(UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings);
            var calibratedMeasureInfoModel = converter.ConvertMeasureInfoModel(device.LatestData, device.LastCalibration);
            var deviceTimeSpan = TimeSpan.FromMinutes(device.LastPosition?.LocalTimeZoneOffset ?? 0);

            // The calibration is attached to the converted info before the measures are built, so
            // MeasureModel.FromMeasureInfoModel gets it together with the converted values.
            calibratedMeasureInfoModel.Calibration = device.LastCalibration;
            var measures = MeasureModel.FromMeasureInfoModel(calibratedMeasureInfoModel);

            // Time is moved to the device's local offset in minutes; for example, 120 gives
            // +02:00, and with no last position the offset is 0 and the time stays in UTC.
            DashboardModel model = new()
            {
                Time = calibratedMeasureInfoModel.Time.ToOffset(deviceTimeSpan),
                Measures = measures.ToArray(),
                Device = device,
                IsExportAllowed = device.IsExportAllowed,
                IsAlarmAllowed = device.IsAlarmAllowed,
                IsRemoteControlAllowed = device.IsRemoteControlAllowed,
                IsOwned = device.IsOwned,
                PendingAlarmsCount = device?.Alarm?.PendingCount ?? 0,
            };


            return model;
        }
    }
}
