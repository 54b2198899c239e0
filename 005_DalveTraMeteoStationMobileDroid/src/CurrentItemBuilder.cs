/*
 * Builds the Android home-screen widget's RemoteViews for one current-conditions item: location
 * title, time, up to five forecast rows, three sensor tiles, pager dots and click intents. A scale
 * is taken from the widget's minimum width divided by 310. That scale picks small to extra-large
 * row and sensor layouts through a lookup that takes the largest catalog key not above it.
 * CreateAndPopulateRemoteViews inflates the layout and hides the loading pieces, then calls
 * UpdateRemoteViews. UpdateRemoteViews clears and refills the sensor and forecast containers, then
 * sets up the pager. ApplyStyle and SetForecastRows/UpdateItemForSize are separate passes on the
 * same RemoteViews, for background style and for the row count that fits the widget's size.
 */
using Android.Appwidget;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using DalveTra.MeteoStation.Mobile.Models.Measurement;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models.Enum;
using DalveTra.MeteoStation.Web.Models.Widget;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalveTra.MeteoStation.Mobile.Droid
{
    internal class CurrentItemBuilder
    {
        /// <summary>
        /// Divisor that turns a widget width into a scale: 310 gives 1.0 and 341 gives 1.1.
        /// </summary>
        public const float WidthBaseline = 310f;
        public const float HeightSensorBaseline = 72f;
        public const float HeightForecastBaseline = 80f;

        /// <summary>
        /// These scales also serve as the keys of sensorLayouts and forecastLayouts, so a new size
        /// step needs a matching entry in both catalogs.
        /// </summary>
        public const float ScaleSmall = 0.85f;
        public const float ScaleDefault = 1.0f;
        public const float ScaleLarge = 1.1f;
        public const float ScaleLarger = 1.2f;
        public const float ScaleLargest = 1.3f;

        internal static float GetScale(Bundle options)
        {
            // Only the minimum width feeds the scale, so a wider maximum width does not enlarge
            // the layouts.
            int width = options.GetInt(AppWidgetManager.OptionAppwidgetMinWidth);
            options.GetInt(AppWidgetManager.OptionAppwidgetMaxHeight);

            return GetScale(width);
        }

        internal static float GetScale(float width)
        {
            // No clamping happens here: a 264 wide widget gives about 0.85, and a width of 0 gives
            // 0. GetLayoutForScale handles values below the smallest key.
            return width / WidthBaseline;
        }

        private static int GetLayoutForScale(IReadOnlyDictionary<float, int> catalog, float scale)
        {
            // Takes the last key not above scale, in the catalog's own order, so the catalogs list
            // their keys ascending. For example, 1.15 keeps 0.85, 1.0 and 1.1 and picks 1.1, while
            // 2.0 picks 1.3. A scale below 0.85 matches nothing and falls back to ScaleSmall, so
            // every catalog must contain that key or the indexer throws.
            var key = catalog.Where(x => x.Key <= scale).Select(x => x.Key).DefaultIfEmpty(ScaleSmall).Last();
            return catalog[key];
        }

        /// <summary>
        /// i is the page being shown and count is the number of pages. With one page or none, the
        /// pager is hidden and only the padding is applied.
        /// </summary>
        private static void SetupPagerView(Context context, RemoteViews views, int i, int count, float scale, bool setIntents = true)
        {
            int paddingTopDp = 10;
            int paddingHeightDp = 32;
            int paddingTop = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, paddingTopDp, context.Resources.DisplayMetrics);
            int paddingBottom = paddingTop;

            if (count > 1)
            {
                // The item's right padding grows from 10dp to 32dp while the pager is visible,
                // because of how SetViewPadding is called at the end.
                paddingBottom = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, paddingHeightDp, context.Resources.DisplayMetrics);

                views.SetViewVisibility(Resource.Id.appwidget_pager, ViewStates.Visible);

                for (int j = 0; j < pagerIds.Length; j++)
                {
                    // Dots past the page count are hidden. For example, 3 pages show dots 1 to 3
                    // and hide dots 4 to 7.
                    ViewStates state = j < count ? ViewStates.Visible : ViewStates.Gone;
                    views.SetViewVisibility(pagerIds[j], state);
                }

                // More than seven pages still show only seven dots.
                int max = Math.Min(count, pagerIds.Length);
                for (int j = 0; j < max; j++)
                {
                    int image = j == i
                        ? Resource.Drawable.widget_pager_dot_selected
                        : Resource.Drawable.widget_pager_dot_regular;

                    views.SetImageViewResource(pagerIds[j], image);

                    // Fill-in intents only take effect once the host merges them with a
                    // pending-intent template set elsewhere. The loading path passes false so that
                    // no page intents are attached.
                    if (setIntents)
                    {
                        var fillInIntent = GetIntentForPageIndex(j);
                        views.SetOnClickFillInIntent(pagerIds[j], fillInIntent);
                        // Up and down wrap around. With i = 0 and count = 3, up goes to page 2 and
                        // down to page 1. count is above 1 here, so the modulo never divides by
                        // zero.
                        views.SetOnClickFillInIntent(Resource.Id.appwidget_pager_up, GetIntentForPageIndex((i + count - 1) % count));
                        views.SetOnClickFillInIntent(Resource.Id.appwidget_pager_down, GetIntentForPageIndex((i + 1) % count));
                    }
                }
            }
            else
            {
                views.SetViewVisibility(Resource.Id.appwidget_pager, ViewStates.Gone);
            }

            // The arguments are left, top, right and bottom: 10dp left, no top padding, 10dp or
            // 32dp right and 10dp bottom.
            views.SetViewPadding(Resource.Id.appwidget_item,
                paddingTop, 0, paddingBottom, paddingTop);
        }

        /// <summary>
        /// The extra key and the intent action are the same string, so a receiver can tell page
        /// clicks from launch clicks by the action and read the index from the extra.
        /// </summary>
        private static Intent GetIntentForPageIndex(int j)
        {
            var bundle = new Bundle();
            bundle.PutInt("biz.dalvetra.meteobot.page", j);

            return new Intent().PutExtras(bundle).SetAction("biz.dalvetra.meteobot.page");
        }

        /// <summary>
        /// Empties each container before it is refilled. Without this, a second update on the same
        /// RemoteViews would append duplicate tiles and rows.
        /// </summary>
        private static void RemoveSubviews(RemoteViews views, params int[] ids)
        {
            for (int i = 0; i < ids.Length; i++)
            {
                views.RemoveAllViews(ids[i]);
            }
        }

        /// <summary>
        /// Every widget instance inflates the same layout. Size differences are handled by the
        /// child layouts picked from the catalogs.
        /// </summary>
        internal static RemoteViews CreateRemoteViews(Context context, float scale = ScaleDefault)
        {
            var layout = Resource.Layout.widget_current_layout_v4;

            return new RemoteViews(context.PackageName, layout);
        }

        internal static RemoteViews CreateAndPopulateRemoteViews(Context context, CurrentSetting? setting, CurrentItemModel item, int index, int count, float scale = ScaleDefault, bool setIntents = true)
        {
            // Because ?? binds tighter than ?:, a missing setting, style or flag counts as true
            // and keeps the given scale. Only an explicit OptimizeScale of false forces 1.0.
            scale = setting?.Style?.OptimizeScale ?? true ? scale : ScaleDefault;
            var views = CreateRemoteViews(context, scale);

            // Hides the placeholder pieces that CreateLoadingView shows, so a populated widget
            // does not keep the loading look.
            views.SetViewVisibility(Resource.Id.appwidget_background_gradient_mono, ViewStates.Gone);
            views.SetViewVisibility(Resource.Id.appwidget_location_time_loading, ViewStates.Gone);
            views.SetViewVisibility(Resource.Id.appwidget_location_time_simple_placeholder, ViewStates.Gone);

            UpdateRemoteViews(views, context, setting, item, index, count, scale, setIntents);
            return views;
        }

        internal static void UpdateRemoteViews(RemoteViews views, Context context, CurrentSetting? setting, CurrentItemModel item, int index, int count, float scale = ScaleDefault, bool setIntents = true)
        {
            // Repeated here because UpdateRemoteViews is also called directly on an existing
            // RemoteViews, not only through CreateAndPopulateRemoteViews.
            scale = setting?.Style?.OptimizeScale ?? true ? scale : ScaleDefault;
            // With a null item, only the pager is updated, and whatever content the views already
            // hold stays.
            if (item != null)
            {
                views.SetTextViewText(Resource.Id.appwidget_location_name, item.Title);
                // The time splits on spaces. "12:30 pm" fills the two-part main/sub view, while
                // "12:30" or a null Time falls back to the single simple view. Words after the
                // second are dropped.
                var parts = item.Time?.Split(' ')?.ToArray();

                var first = parts?.FirstOrDefault();
                var second = parts?.Skip(1)?.FirstOrDefault();

                if (string.IsNullOrEmpty(second))
                {
                    views.SetViewVisibility(Resource.Id.appwidget_location_time_complex, ViewStates.Gone);
                    views.SetTextViewText(Resource.Id.appwidget_location_time_simple, first);
                    views.SetViewVisibility(Resource.Id.appwidget_location_time_simple, ViewStates.Visible);
                }
                else
                {
                    views.SetViewVisibility(Resource.Id.appwidget_location_time_simple, ViewStates.Gone);
                    views.SetTextViewText(Resource.Id.appwidget_location_time_main, first);
                    views.SetTextViewText(Resource.Id.appwidget_location_time_sub, second);
                    views.SetViewVisibility(Resource.Id.appwidget_location_time_complex, ViewStates.Visible);
                }

                // Forecasts and sensors are rebuilt from scratch on each call, because both clear
                // their containers first.
                CreateForecasts(views, context, item, scale);
                CreateSensors(views, context, setting, item, scale);

                if (setIntents)
                {
                    var bundle = new Bundle();
                    // The item's ID travels in the launch intent, so a tap on the item body opens
                    // that specific station.
                    bundle.PutInt("biz.dalvetra.meteobot.id", item.ID);

                    Intent fillInIntent = new Intent().PutExtras(bundle).SetAction("biz.dalvetra.meteobot.launch");
                    views.SetOnClickFillInIntent(Resource.Id.appwidget_item, fillInIntent);
                }
            }

            SetupPagerView(context, views, index, count, scale, setIntents);
        }

        /// <summary>
        /// Layout-only view with no item data. The placeholder is made Invisible rather than Gone,
        /// so it keeps its space while the loading indicator shows.
        /// </summary>
        internal static RemoteViews CreateLoadingView(Context context)
        {
            var views = CreateRemoteViews(context);

            views.SetImageViewResource(Resource.Id.appwidget_background_gradient_mono, Resource.Drawable.widget_background_gradient_mono_flip);
            views.SetViewVisibility(Resource.Id.appwidget_location_time_simple_placeholder, ViewStates.Invisible);
            views.SetViewVisibility(Resource.Id.appwidget_location_time_loading, ViewStates.Visible);

            return views;
        }

        /// <summary>
        /// Three sensor slots. CreateSensors fills them in the order of the configured measurement
        /// types.
        /// </summary>
        private static readonly int[] sensorViewIds = new int[]
        {
            Resource.Id.sensor_1_frame,
            Resource.Id.sensor_2_frame,
            Resource.Id.sensor_3_frame
        };

        /// <summary>
        /// 1.2 and 1.3 both use the extra-large sensor layout.
        /// </summary>
        private static readonly IReadOnlyDictionary<float, int> sensorLayouts = new Dictionary<float, int>
        {
            { ScaleSmall, Resource.Layout.sensor_layout_s },
            { ScaleDefault, Resource.Layout.sensor_layout_m },
            { ScaleLarge, Resource.Layout.sensor_layout_l },
            { ScaleLarger, Resource.Layout.sensor_layout_xl },
            { ScaleLargest, Resource.Layout.sensor_layout_xl },
        };

        private static void CreateSensors(RemoteViews views, Context context, CurrentSetting? setting, CurrentItemModel? item, float scale)
        {
            RemoveSubviews(views, sensorViewIds);

            // The real sensor row replaces its placeholder even when no sensors are available,
            // which leaves the three slots empty.
            views.SetViewVisibility(Resource.Id.sensor_row_placeholder, ViewStates.Gone);
            views.SetViewVisibility(Resource.Id.sensor_row, ViewStates.Visible);

            if (item?.Sensors != null)
            {
                var layout = GetLayoutForScale(sensorLayouts, scale);

                var index = 0;
                // Each configured type takes the next slot, whether or not a sensor matches it.
                // The list must therefore hold no more than three types, one per sensorViewIds
                // entry.
                var types = WidgetService.GetMeasureTypeListOrDefault(setting?.MeasurementTypes);
                foreach (var measurementType in types)
                {
                    // Null sensors are skipped, and the first one whose image key matches the type
                    // wins. If none matches, the slot is still added but with its image cleared to
                    // resource 0.
                    var sensor = item.Sensors?.Where(x => x != null)
                        .FirstOrDefault(x => MeasureModel.MatchesImageKey(measurementType, x.Image));

                    RemoteViews sensorViews = new RemoteViews(context.PackageName, layout);
                    if (sensor == null)
                    {
                        sensorViews.SetImageViewResource(Resource.Id.lsensorImage, 0);
                    }
                    else
                    {
                        // Drawables are looked up by the lower-cased image name. GetIdentifier
                        // returns 0 when no drawable has that name, which leaves the image empty.
                        int imagerid = context.Resources.GetIdentifier(sensor.Image.ToLower(), "drawable", context.PackageName);
                        sensorViews.SetImageViewResource(Resource.Id.lsensorImage, imagerid);
                        // Without a symbol, the tile shows the formatted value, or an empty string
                        // when there is no value. With a symbol, it shows the symbol's drawable if
                        // one exists and the raw symbol text otherwise.
                        if (string.IsNullOrWhiteSpace(sensor.Symbol))
                        {
                            string value = string.Empty;
                            if (sensor.Value.HasValue)
                            {
                                // The display text comes from MeasureModel for this measurement
                                // type and unit, rather than a plain number-to-string conversion.
                                value = new MeasureModel(sensor.Value.Value, measurementType, sensor.Unit, null, null, null, null).ValueText;
                            }
                            sensorViews.SetTextViewText(Resource.Id.lsensorValue, value);
                        }
                        else
                        {
                            imagerid = context.Resources.GetIdentifier(sensor.Symbol.ToLower(), "drawable", context.PackageName);
                            if (imagerid != 0)
                            {
                                sensorViews.SetImageViewResource(Resource.Id.lsensorSymbol, imagerid);
                            }
                            else
                            {
                                sensorViews.SetTextViewText(Resource.Id.lsensorValue, sensor.Symbol);
                            }
                        }
                        sensorViews.SetTextViewText(Resource.Id.lsensorUnit, sensor.Unit);
                    }
                    views.AddView(sensorViewIds[index], sensorViews);
                    index++;
                }
            }
        }

        /// <summary>
        /// Five forecast row containers. SetForecastRows shows only as many as fit the widget's
        /// height.
        /// </summary>
        private static readonly int[] forecastRowIds = new int[]
        {
            Resource.Id.forecast_row_1,
            Resource.Id.forecast_row_2,
            Resource.Id.forecast_row_3,
            Resource.Id.forecast_row_4,
            Resource.Id.forecast_row_5
        };

        /// <summary>
        /// Same lookup as sensorLayouts: 1.2 and 1.3 share the extra-large row.
        /// </summary>
        private static readonly IReadOnlyDictionary<float, int> forecastLayouts = new Dictionary<float, int>
        {
            { ScaleSmall, Resource.Layout.forecast_row_s },
            { ScaleDefault, Resource.Layout.forecast_row_m },
            { ScaleLarge, Resource.Layout.forecast_row_l },
            { ScaleLarger, Resource.Layout.forecast_row_xl },
            { ScaleLargest, Resource.Layout.forecast_row_xl },
        };

        private static void CreateForecasts(RemoteViews views, Context context, CurrentItemModel? item, float scale)
        {
            RemoveSubviews(views, forecastRowIds);

            if (item?.Forecasts != null)
            {
                var layout = GetLayoutForScale(forecastLayouts, scale);

                var index = 0;
                foreach (ForecastModel forecast in item.Forecasts)
                {
                    var rowViews = new RemoteViews(context.PackageName, layout);
                    // Placeholder rows keep the date view visible. All other rows make it
                    // Invisible, so every row keeps the same column alignment.
                    if (forecast is ForecastTextModel forecasttext && forecasttext.IsPlaceholder)
                    {
                        rowViews.SetViewVisibility(Resource.Id.appwidget_forecast_date, ViewStates.Visible);
                    }
                    else
                    {
                        rowViews.SetViewVisibility(Resource.Id.appwidget_forecast_date, ViewStates.Invisible);
                    }

                    // A forecast that is not a ForecastTextModel only has its image cleared, and
                    // its texts stay as the row layout defines them.
                    if (forecast is not ForecastTextModel row)
                    {
                        rowViews.SetImageViewResource(Resource.Id.appwidget_forecast_image, 0);
                    }
                    else
                    {
                        rowViews.SetTextViewText(Resource.Id.appwidget_forecast_time, row.Time);
                        if (string.IsNullOrWhiteSpace(row.Image))
                        {
                            rowViews.SetImageViewResource(Resource.Id.appwidget_forecast_image, 0);
                        }
                        else
                        {
                            // A name with no matching drawable resolves to 0 and shows no image.
                            int imagerid = context.Resources.GetIdentifier(row.Image.ToLower(), "drawable", context.PackageName);
                            rowViews.SetImageViewResource(Resource.Id.appwidget_forecast_image, imagerid);
                        }
                        rowViews.SetTextViewText(Resource.Id.appwidget_forecast_temp_max_value, row.AirTemperatureMax);
                        rowViews.SetTextViewText(Resource.Id.appwidget_forecast_temp_max_unit, row.AirTemperatureUnit);
                        rowViews.SetTextViewText(Resource.Id.appwidget_forecast_temp_min_value, row.AirTemperatureMin);
                        rowViews.SetTextViewText(Resource.Id.appwidget_forecast_temp_min_unit, row.AirTemperatureUnit);
                        rowViews.SetTextViewText(Resource.Id.appwidget_forecast_rain_value, row.Precipitation);
                        rowViews.SetTextViewText(Resource.Id.appwidget_forecast_rain_unit, row.PrecipitationUnit);
                        rowViews.SetTextViewText(Resource.Id.appwidget_forecast_wind_value, row.WindSpeed);
                        rowViews.SetTextViewText(Resource.Id.appwidget_forecast_wind_unit, row.WindSpeedUnit);
                    }
                    views.AddView(forecastRowIds[index], rowViews);
                    index++;
                    // Forecasts beyond the fifth are dropped, since there is no container left for
                    // them.
                    if (index >= forecastRowIds.Length) break;
                }
            }
        }

        internal static void ApplyStyle(Context context, RemoteViews views, CurrentStyle? style)
        {
            SetTransparency(context, views, style);
            UseWallpaper(views, style?.Wallpaper);
        }

        internal static void SetTransparency(Context context, RemoteViews views, CurrentStyle? style)
        {
            SetTransparency(context, views, style?.Transparency ?? CurrentStyle.DefaultTransparency);
        }

        internal static void SetTransparency(Context context, RemoteViews remoteViews, int transparencyPercent)
        {
            // transparencyPercent is expected to be between 0 and 100. For example, 25 gives (75 /
            // 100) * 255 = 191.25, which truncates to 191. 0 gives fully opaque 255 and 100 gives
            // 0.
            int alpha = (int)(((100 - transparencyPercent) / 100f) * 255);
            remoteViews.SetInt(Resource.Id.appwidget_background_solid, "setImageAlpha", alpha); // Widget view's background alpha
        }

        /// <summary>
        /// A wallpaper index shows that background image and switches the solid layers to sharp
        /// corners. A null index hides the wallpaper and uses round corners. The index must be
        /// within ResourceCatalog.Widget.Backgrounds.
        /// </summary>
        internal static void UseWallpaper(RemoteViews remoteViews, int? index)
        {
            if (index != null)
            {
                int image = ResourceCatalog.Widget.Backgrounds[index.Value];
                remoteViews.SetImageViewResource(Resource.Id.appwidget_background_wallpaper, image); // Use wallpaper
                remoteViews.SetViewVisibility(Resource.Id.appwidget_background_wallpaper, ViewStates.Visible);
            }
            else
            {
                remoteViews.SetViewVisibility(Resource.Id.appwidget_background_wallpaper, ViewStates.Invisible);
            }

            int solidBackground;
            int solidTopRightCorner;
            int solidTopLeftCorner;
            if (index != null)
            {
                solidBackground = Resource.Drawable.widget_background_sharp;
                solidTopLeftCorner = Resource.Drawable.widget_header_top_left_sharp;
                solidTopRightCorner = Resource.Drawable.widget_header_top_right_sharp;
            }
            else
            {
                solidBackground = Resource.Drawable.widget_background_round;
                solidTopLeftCorner = Resource.Drawable.widget_header_top_left_round;
                solidTopRightCorner = Resource.Drawable.widget_header_top_right_round;
            }


            remoteViews.SetImageViewResource(Resource.Id.appwidget_background_solid, solidBackground);
            remoteViews.SetImageViewResource(Resource.Id.appwidget_corner_top_left, solidTopLeftCorner);
            remoteViews.SetImageViewResource(Resource.Id.appwidget_corner_top_right, solidTopRightCorner);
        }

        internal static int GetForecastRowCount(Bundle options)
        {
            // Size comes from CurrentCollectionBuilder, and the row count is then derived from its
            // height-to-width ratio.
            var size = CurrentCollectionBuilder.GetSize(options);
            var scale = GetScale(options);
            return GetForecastRowCount(size, scale);
        }

        internal static int GetForecastRowCount(Microsoft.Maui.Graphics.Size size, float scale)
        {
            return GetForecastRowCount(size.Width, size.Height, scale);
        }

        internal static int GetForecastRowCount(double width, double height, float scale)
        {
            // Four rows per width-equal height, minus one. A 300 by 300 widget gives 4 - 1 = 3
            // rows, 300 wide by 450 high gives 6 - 1 = 5, and a ratio of 0.375 gives 1.5, which
            // rounds away from zero to 2 and so 1 row. A very flat widget can yield -1, which
            // SetForecastRows treats as no rows.
            return (int)Math.Round((height / width) * 4, 0, MidpointRounding.AwayFromZero) - 1;
        }

        internal static RemoteViews UpdateItemForSize(Context context, RemoteViews remoteViews, int appWidgetId, Bundle options, float scale)
        {
            var rowcount = GetForecastRowCount(CurrentCollectionBuilder.GetSize(options), scale);

            remoteViews = SetForecastRows(context, remoteViews, rowcount);
            return remoteViews;
        }

        internal static RemoteViews SetForecastRows(Context context, RemoteViews remoteViews, int rowcount)
        {
            // Rows at or beyond rowcount are Gone, so rowcount above 5 shows all rows and anything
            // below 1 hides them all.
            for (int i = 0; i < forecastRowIds.Length; i++)
            {
                var state = i < rowcount ? ViewStates.Visible : ViewStates.Gone;
                remoteViews.SetViewVisibility(forecastRowIds[i], state);
            }

            // With no forecast rows, the pager dots and the up arrow are hidden, and the down
            // arrow is left as it was. When SetupPagerView also runs on the same views, the call
            // applied later decides dot visibility.
            if (rowcount < 1)
            {
                for (int j = 0; j < pagerIds.Length; j++)
                {
                    remoteViews.SetViewVisibility(pagerIds[j], ViewStates.Gone);
                }
                remoteViews.SetViewVisibility(Resource.Id.appwidget_pager_up, ViewStates.Gone);
            }
            else
            {
                remoteViews.SetViewVisibility(Resource.Id.appwidget_pager_up, ViewStates.Visible);
            }

            return remoteViews;
        }

        /// <summary>
        /// Seven dots at most. SetupPagerView caps the drawn dots at this length.
        /// </summary>
        private static readonly int[] pagerIds = new int[]
        {
            Resource.Id.appwidget_pager_1,
            Resource.Id.appwidget_pager_2,
            Resource.Id.appwidget_pager_3,
            Resource.Id.appwidget_pager_4,
            Resource.Id.appwidget_pager_5,
            Resource.Id.appwidget_pager_6,
            Resource.Id.appwidget_pager_7,
        };
    }
}
