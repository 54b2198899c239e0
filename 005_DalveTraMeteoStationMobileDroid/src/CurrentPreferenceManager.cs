/*
 * Stores each home-screen widget's current settings (device ids, a measurement-type set and three
 * style options) in one private shared-preferences file, one text entry per field under a key made
 * of a prefix plus the widget id. SavePreference writes the per-widget entries and, unless told
 * not to, copies each non-null sensor or style value into shared "last" keys. LoadLastPreference
 * reads those "last" keys to seed a new widget's setup, and LoadPreference reads one widget's
 * entries back. Values travel as text: devices comma-joined, numbers as decimal text, booleans as
 * 1 or 0, and absent values as null. RemapIdentifiers moves settings between widget ids by
 * loading, saving without touching the "last" keys, then deleting.
 */
using Android.Content;
using Android.Util;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models.Widget;
using System;
using System.Collections.Generic;

namespace DalveTra.MeteoStation.Mobile.Droid;

class CurrentPreferenceManager
{
    /// <summary>
    /// Every method opens the store under this name, so saved, loaded, deleted and remapped entries
    /// all live in the same file.
    /// </summary>
    const string PreferenceName = "meteobot";

    /// <summary>
    /// Device and sensor keys build on this prefix, while the three style prefixes below stand
    /// apart from it.
    /// </summary>
    const string PreferencePrefix = "widget_current_";
    const string PreferencePrefixDevices = PreferencePrefix + "devices_";
    const string PreferencePrefixSensors = PreferencePrefix + "sensors_";
    const string PreferencePrefixStyleOptimizeScale = "widget_style_optiscale_";
    const string PreferencePrefixStyleTransparency = "widget_style_transparency_";
    const string PreferencePrefixStyleWallpaper = "widget_style_wallpaper_";

    const string PreferenceKeyStationCount = PreferencePrefix + "station_count";
    const string PreferenceKeySensorsLast = PreferencePrefixSensors + "last";
    const string PreferenceKeyStyleOptimizeScaleLast = PreferencePrefixStyleOptimizeScale + "last";
    const string PreferenceKeyStyleTransparencyLast = PreferencePrefixStyleTransparency + "last";
    const string PreferenceKeyStyleWallpaperLast = PreferencePrefixStyleWallpaper + "last";

    /// <summary>
    /// For example, widget 42 with PreferencePrefixDevices gives the key
    /// "widget_current_devices_42".
    /// </summary>
    static string GetKey(int appWidgetId, string prefix)
    {
        return prefix + appWidgetId;
    }

    /// <summary>
    /// All five per-widget entries are queued on one editor and applied together; a null field is
    /// written as a null string, so it reads back as null.
    /// </summary>
    internal static void SavePreference(Context context, int appWidgetId, CurrentSetting? setting, bool rememberAsLastUsed = true)
    {
        var editor = context.GetSharedPreferences(PreferenceName, FileCreationMode.Private)
            .Edit();
        editor.PutString(GetKey(appWidgetId, PreferencePrefixDevices), ArraySerializer.Serialize(setting.Devices));
        editor.PutString(GetKey(appWidgetId, PreferencePrefixSensors), NullableSerializer.Serialize(setting.MeasurementTypes));
        editor.PutString(GetKey(appWidgetId, PreferencePrefixStyleOptimizeScale), NullableSerializer.Serialize(setting?.Style?.OptimizeScale));
        editor.PutString(GetKey(appWidgetId, PreferencePrefixStyleTransparency), NullableSerializer.Serialize(setting?.Style?.Transparency));
        editor.PutString(GetKey(appWidgetId, PreferencePrefixStyleWallpaper), NullableSerializer.Serialize(setting?.Style?.Wallpaper));

        // The remap path passes false here so that moving widget ids leaves the user's last
        // choices unchanged.
        if (rememberAsLastUsed)
        {
            // Each "last" key is overwritten only by a non-null value, so a widget saved without,
            // say, a transparency keeps the earlier remembered transparency.
            if (setting.MeasurementTypes is not null)
            {
                editor.PutString(PreferenceKeySensorsLast, NullableSerializer.Serialize(setting.MeasurementTypes));
            }

            if (setting.Style?.OptimizeScale is not null)
            {
                editor.PutString(PreferenceKeyStyleOptimizeScaleLast, NullableSerializer.Serialize(setting.Style?.OptimizeScale));
            }

            if (setting.Style?.Transparency is not null)
            {
                editor.PutString(PreferenceKeyStyleTransparencyLast, NullableSerializer.Serialize(setting.Style?.Transparency));
            }

            if (setting.Style?.Wallpaper is not null)
            {
                editor.PutString(PreferenceKeyStyleWallpaperLast, NullableSerializer.Serialize(setting.Style?.Wallpaper));
            }
        }

        editor.Apply();
    }

    /// <summary>
    /// A missing key yields null, which the deserializers turn into an empty array or a null field.
    /// </summary>
    internal static string? GetString(ISharedPreferences prefs, int appWidgetId, string prefix)
    {
        return prefs.GetString(GetKey(appWidgetId, prefix), null);
    }

    /// <summary>
    /// An unknown widget id still returns a setting: it has an empty device array, null sensor and
    /// style fields, and its style is passed through Validate.
    /// </summary>
    internal static CurrentSetting LoadPreference(Context context, int appWidgetId)
    {
        var preferences = context.GetSharedPreferences(PreferenceName, FileCreationMode.Private);
        return new CurrentSetting
        {
            WidgetID = appWidgetId,
            Devices = ArraySerializer.Deserialize(GetString(preferences, appWidgetId, PreferencePrefixDevices)),
            MeasurementTypes = NullableSerializer.DeserializeUInt(GetString(preferences, appWidgetId, PreferencePrefixSensors)),
            Style = new CurrentStyle
            {
                OptimizeScale = NullableSerializer.DeserializeBool(GetString(preferences, appWidgetId, PreferencePrefixStyleOptimizeScale)),
                Transparency = NullableSerializer.DeserializeInt(GetString(preferences, appWidgetId, PreferencePrefixStyleTransparency)),
                Wallpaper = NullableSerializer.DeserializeInt(GetString(preferences, appWidgetId, PreferencePrefixStyleWallpaper))
            }.Validate(),
        };
    }

    /// <summary>
    /// Devices and WidgetID are not restored here; only sensors and style carry over. A missing
    /// sensor entry falls back to WidgetService's default measure set, cast to uint.
    /// </summary>
    internal static CurrentSetting LoadLastPreference(Context context)
    {
        var preferences = context.GetSharedPreferences(PreferenceName, FileCreationMode.Private);
        var setting = new CurrentSetting();
        setting.MeasurementTypes = NullableSerializer.DeserializeUInt(preferences.GetString(PreferenceKeySensorsLast, null)) ?? (uint)WidgetService.GetDefaultMeasureTypeSet();
        setting.Style = new CurrentStyle
        {
            OptimizeScale = NullableSerializer.DeserializeBool(preferences.GetString(PreferenceKeyStyleOptimizeScaleLast, null)),
            Transparency = NullableSerializer.DeserializeInt(preferences.GetString(PreferenceKeyStyleTransparencyLast, null)),
            Wallpaper = NullableSerializer.DeserializeInt(preferences.GetString(PreferenceKeyStyleWallpaperLast, null))
        }.Validate();
        return setting;
    }

    /// <summary>
    /// Only the per-widget keys are removed; the shared "last" keys stay for the next widget.
    /// </summary>
    internal static void DeletePreference(Context context, int appWidgetId)
    {
        var editor = context.GetSharedPreferences(PreferenceName, FileCreationMode.Private)
                .Edit();

        editor.Remove(GetKey(appWidgetId, PreferencePrefixDevices));
        editor.Remove(GetKey(appWidgetId, PreferencePrefixSensors));
        editor.Remove(GetKey(appWidgetId, PreferencePrefixStyleOptimizeScale));
        editor.Remove(GetKey(appWidgetId, PreferencePrefixStyleTransparency));
        editor.Remove(GetKey(appWidgetId, PreferencePrefixStyleWallpaper));

        editor.Apply();
    }

    /// <summary>
    /// Ids are paired by position, and a null array makes the whole call do nothing.
    /// </summary>
    internal static void RemapIdentifiers(Context context, int[] oldWidgetIds, int[] newWidgetIds)
    {
        if (oldWidgetIds == null || newWidgetIds == null)
            return;

        // With three old ids and two new ids, only the first two pairs are moved and the third old
        // id is left as it was.
        var length = Math.Min(oldWidgetIds.Length, newWidgetIds.Length);
        for (int index = 0; index < length; index++)
        {
            var oldWidgetId = oldWidgetIds[index];
            var newWidgetId = newWidgetIds[index];
            // Each pair is handled in its own try, so one failing pair is logged and the loop goes
            // on to the next.
            try
            {
                var setting = LoadPreference(context, oldWidgetId);
                SavePreference(context, newWidgetId, setting, false);
                DeletePreference(context, oldWidgetId);
            }
            catch (Exception ex)
            {
                Log.Error(nameof(CurrentPreferenceManager), $"Failed remapping {oldWidgetId} to {newWidgetId}");
                Log.Error(nameof(CurrentPreferenceManager), ex.ToString());
            }
        }
    }

    /// <summary>
    /// Serialize turns [3, 7] into "3,7" and an empty array into "". Deserialize drops blank and
    /// non-numeric items, so "3,,x,7" gives [3, 7], and null or whitespace gives an empty array.
    /// </summary>
    static class ArraySerializer
    {
        public static string Serialize(params int[] items) => string.Join(",", items);

        public static int[] Deserialize(string value)
        {
            var list = new List<int>();
            if (!string.IsNullOrWhiteSpace(value))
            {
                foreach (var item in value.Split(',', StringSplitOptions.RemoveEmptyEntries))
                {
                    if (int.TryParse(item, out int intValue))
                    {
                        list.Add(intValue);
                    }
                }
            }
            return list.ToArray();
        }
    }

    static class NullableSerializer
    {
        /// <summary>
        /// Nullable numbers become their ToString text, or null when they have no value.
        /// </summary>
        public static string? Serialize<T>(T? item) where T : struct
        {
            return item?.ToString();
        }

        /// <summary>
        /// This overload is chosen for bool? over the generic one and writes "1" or "0", so
        /// DeserializeBool can read the value back through DeserializeInt.
        /// </summary>
        public static string? Serialize(bool? item)
        {
            return item is null ? null : (item.Value ? 1 : 0).ToString();
        }

        /// <summary>
        /// Null, empty or unparsable text gives null; "-1" also gives null because it is outside
        /// the uint range.
        /// </summary>
        public static uint? DeserializeUInt(string value)
        {
            return !string.IsNullOrEmpty(value) && uint.TryParse(value, out var intValue) ? intValue : null;
        }

        public static int? DeserializeInt(string value)
        {
            return !string.IsNullOrEmpty(value) && int.TryParse(value, out var intValue) ? intValue : null;
        }

        /// <summary>
        /// Any non-zero integer reads as true, so "2" gives true, while text such as "true" does
        /// not parse and gives null.
        /// </summary>
        public static bool? DeserializeBool(string value)
        {
            var x = DeserializeInt(value);
            return x is null ? null : x != 0;
        }
    }
}
