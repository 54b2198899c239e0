/*
 * Pins home-screen widgets of the CurrentWidget provider, refreshes them, and reads their stored
 * settings. RequestAdd for a device builds a preview first: it starts from the last saved
 * preference, uses the device's model and cached measurement, converts units, and falls back to a
 * forecast preview. RequestAddInternal then asks the launcher to pin the widget, passing a
 * broadcast intent that carries the device ID and an optional wallpaper ID. When pinning is not
 * supported, nothing is requested. Update and UpdateAll call CurrentWidget.TriggerUpdate for given
 * IDs or for every placed instance.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Appwidget;
using Android.Content;
using Android.OS;
using Android.Widget;

using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Widget;

using Microsoft.Maui.Controls;

using Application = Android.App.Application;
using Class = Java.Lang.Class;
using DeviceModel = DalveTra.MeteoStation.Web.Models.DeviceModel;

namespace DalveTra.MeteoStation.Mobile.Droid.Platform
{
    /// <remarks>
    /// https://developer.android.com/training/constraint-layout
    /// https://developer.android.com/training/material-design-with-google-play
    /// https://developer.android.com/guide/practices/ui_guidelines/widget_design.html#using_material_design
    /// </remarks>
    public class WidgetManager : IWidgetManager
    {
        public bool IsPinSupported()
        {
            var appWidgetManager = AppWidgetManager.GetInstance(Application.Context);
            // The && short-circuits, so IsRequestPinAppWidgetSupported is only read on Android O
            // or later.
            return Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.O && appWidgetManager.IsRequestPinAppWidgetSupported;
        }

        public void RequestAdd(int id, int? matchingWallpaperId = null)
        {
            // This overload sends no preview, so the launcher shows the pin request without
            // rendered content.
            RequestAddInternal(id, null, matchingWallpaperId);
        }

        public void RequestAdd(DeviceModel deviceModel, int? matchingWallpaperId = null)
        {
            var context = Application.Context;
            // The last saved preference acts as a template and is then narrowed to this single
            // device.
            var setting = CurrentPreferenceManager.LoadLastPreference(context);
            setting.Devices = new int[] { deviceModel.ID };
            
            var measureUnitSettings = UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings;
            var measurement = WidgetService.GetModel(deviceModel, measureUnitSettings, setting.MeasurementTypes);
            var preview = new WidgetService(DependencyService.Get<ILocalStorage>()).GetMeasurement(deviceModel.ID);

            // Sensors or forecasts missing from the fresh model are taken from the cached
            // measurement for the same device, if one exists.
            measurement.Sensors = measurement.Sensors ?? preview?.Sensors;
            measurement.Forecasts = measurement.Forecasts ?? preview?.Forecasts;

            measurement = WidgetService.Convert(new ConvertDataService(measureUnitSettings), measurement);
            // After conversion, a null or empty forecast list is replaced with preview data so the
            // preview is not left without forecast rows.
            if (measurement.Forecasts == null || !measurement.Forecasts.Any())
            {
                measurement.Forecasts = WidgetService.GetForecastPreviewModel();
            }

            var previewViews = CurrentItemBuilder.CreateAndPopulateRemoteViews(context, setting, measurement, 0, 1, 1f, false);
            previewViews = CurrentItemBuilder.SetForecastRows(context, previewViews, 1);
            CurrentItemBuilder.ApplyStyle(context, previewViews, setting?.Style);

            // Without a wallpaper in the style, the ID is cleared, so neither UseWallpaper nor the
            // wallpaper extra is applied.
            if (setting?.Style?.Wallpaper == null)
            {
                matchingWallpaperId = null;
            }

            RequestAddInternal(deviceModel.ID, previewViews, matchingWallpaperId);
        }

        private void RequestAddInternal(int id, RemoteViews preview, int? matchingWallpaperId = null)
        {
            var context = Application.Context;
            var manager = AppWidgetManager.GetInstance(context);

            if (IsPinSupported())
            {
                if (matchingWallpaperId != null)
                {
                    CurrentItemBuilder.UseWallpaper(preview, matchingWallpaperId);
                }

                // The preview goes in under ExtraAppwidgetPreview, which the launcher shows in its
                // pin dialog.
                var extras = new Bundle();
                extras.PutParcelable(AppWidgetManager.ExtraAppwidgetPreview, preview);

                WidgetService.SetPendingPreview();

                // The system sends this broadcast to CurrentWidget once the widget is pinned, and
                // the extras tell it which device and wallpaper to use.
                var intent = new Intent(context, typeof(CurrentWidget));
                intent.SetAction("biz.dalvetra.meteobot.pin");
                intent.PutExtra("biz.dalvetra.meteobot.device_id", id);
                if (matchingWallpaperId != null)
                {
                    intent.PutExtra("biz.dalvetra.meteobot.wallpaper_id", matchingWallpaperId.Value);
                }
                
                // Request code 0 with UpdateCurrent means a later pin request reuses the same
                // PendingIntent and replaces its extras. Mutable lets the system add data to the
                // intent when it sends it.
                var successCallback = PendingIntent.GetBroadcast(context, 0, intent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Mutable);
                var provider = new ComponentName(context, Class.FromType(typeof(CurrentWidget)).Name);

                manager.RequestPinAppWidget(provider, extras, successCallback);
            }
        }

        #region IAppWidget implementation

        public Task Update(params int[] ids)
        {
            var context = Application.Context;

            return CurrentWidget.TriggerUpdate("app", context, ids);
        }

        public Task UpdateAll()
        {
            var context = Application.Context;

            var manager = AppWidgetManager.GetInstance(context);
            var provider = new ComponentName(context, Class.FromType(typeof(CurrentWidget)).Name);
            // IDs of every instance of this provider currently placed; this may be an empty array.
            var ids = manager.GetAppWidgetIds(provider);

            return CurrentWidget.TriggerUpdate("app", context, ids);
        }

        /// <summary>
        /// This is an iterator, so nothing loads until it is enumerated. A widget with no stored
        /// setting yields null.
        /// </summary>
        public IEnumerable<CurrentSetting> GetSettings(params int[] ids)
        {
            var context = Application.Context;

            List<int> devices = new List<int>();

            foreach (var id in ids)
            {
                var setting = CurrentPreferenceManager.LoadPreference(context, id);
                var userDevices = setting?.Devices?.ToArray();
                if (userDevices != null)
                {
                    devices.AddRange(userDevices);
                }
                yield return setting;
            }

            devices = devices.Distinct().ToList();
        }

        public IEnumerable<CurrentSetting> GetSettingsAll()
        {
            var context = Application.Context;

            var manager = AppWidgetManager.GetInstance(context);
            var provider = new ComponentName(context, Class.FromType(typeof(CurrentWidget)).Name);
            // IDs are read right away, but each setting loads only when GetSettings is enumerated.
            var ids = manager.GetAppWidgetIds(provider);

            return GetSettings(ids);
        }
        #endregion
    }
}
