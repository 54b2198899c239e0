/*
 * Prebuilds Google Maps Utils IconGenerators for each marker variant the map draws and hands out
 * the matching one per marker. Each MarkerIconGenerator subclass picks a background drawable and
 * layout from its flags; Init inflates the layout into a TextView, styles it from a MarkerStyle
 * and wraps it in an IconGenerator. The static Create methods build fixed arrays of variants,
 * MarkerIconGeneratorManager.Create keeps one array per kind, and GetIconGenerator chooses by
 * marker type and flags through the Select extensions. Typefaces are cached in a static dictionary
 * shared by all generators.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using AndroidX.Core.Content.Resources;
using Android.Gms.Maps.Model;
using Android.Gms.Maps.Utils.UI;
using Android.Graphics.Drawables;
using Xamarin.Forms.Platform.Android;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    /// <summary>
    /// Holds the drawable and generator for one variant; subclasses fill them by calling Init from
    /// their constructors.
    /// </summary>
    internal abstract class MarkerIconGenerator
    {
        public Drawable Drawable { get; protected set; }
        public BitmapDescriptor Descriptor { get; protected set; }
        public IconGenerator Generator { get; protected set; }

        protected void Init(Context context, int drawableResourceId, int layoutResourceId, Mobile.UI.Map.MarkerStyle style)
        {
            // Must come first: InitAppCompat sets Drawable, which the background step below reads.
            var textView = InitAppCompat(context, drawableResourceId, layoutResourceId);

            var regularColor = style.TextColor.ToAndroid();
            textView.SetTextColor(regularColor);

            if (style.TextSize.HasValue)
            {
                textView.SetTextSize(Android.Util.ComplexUnitType.Sp, (float) style.TextSize.Value);
            }

            if (style.TextShadow)
                textView.SetShadowLayer(5, 2, 2, Mobile.UI.Map.MarkerStyle.ColorDark.ToAndroid());

            textView.Typeface = GetOrCreateTypeface(context, style.Typeface);

            Generator = new IconGenerator(context);
            // With a null Drawable the generator's own background is left as it is.
            if (Drawable != null)
                Generator.SetBackground(Drawable);
            Generator.SetContentView(textView);
        }

        /// <summary>
        /// Shared by every generator and every manager, keyed by asset name; entries are never
        /// removed.
        /// </summary>
        private static Dictionary<string, Android.Graphics.Typeface> typefaces = new Dictionary<string, Android.Graphics.Typeface>();

        /// <summary>
        /// Creates each named typeface once; repeated names return the cached instance. A null name
        /// makes ContainsKey throw ArgumentNullException.
        /// </summary>
        private Android.Graphics.Typeface GetOrCreateTypeface(Context context, string name)
        {
            if (typefaces.ContainsKey(name))
                return typefaces[name];

            var typeface = Extensions.ETypeface.CreateFromAsset(context, name);
            typefaces.Add(name, typeface);

            return typeface;
        }

        /// <summary>
        /// Maps an image file name to a drawable resource by reflection: ".png" is removed wherever
        /// it occurs and the rest must be a public static field of Resource.Drawable, e.g.
        /// "pin.png" becomes field "pin". An unknown name makes GetField return null, so GetValue
        /// throws NullReferenceException.
        /// </summary>
        public static BitmapDescriptor GetBitmapDescriptor(Context context, string image)
        {
            image = image.Replace(".png", string.Empty);

            var resourceId = (int) typeof(Droid.Resource.Drawable).GetField(image, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public)
                                                                              .GetValue(null);

            return BitmapDescriptorFactory.FromResource(resourceId);
        }

        /// <summary>
        /// Sets Drawable as a side effect and returns the inflated layout's root, which must be an
        /// AppCompatTextView or the cast throws InvalidCastException.
        /// </summary>
        protected Android.Widget.TextView InitAppCompat(Context context, int drawableResourceId, int layoutResourceId)
        {
            Drawable = ResourcesCompat.GetDrawable(context.Resources, drawableResourceId, null);
            return (AndroidX.AppCompat.Widget.AppCompatTextView) Android.Views.LayoutInflater.From(context).Inflate(layoutResourceId, null);
        }
    }

    internal static class IconGeneratorSelectionHelper
    {
        /// <summary>
        /// Size must match. A warning generator matches any warning request whatever the measure
        /// type; a non-warning one needs an exact type match, null included. E.g. small, warning,
        /// Temperature finds the small warning generator. With no match it returns null, and the
        /// manager's .Generator access then throws.
        /// </summary>
        public static MeasurementIconGenerator Select(this MeasurementIconGenerator[] items, bool isLarge, bool isWarning, Web.Models.Enum.MeasureType? measureType)
        {
            return items.Where(x => x.IsLarge == isLarge)
                        .Where(x => (x.IsWarning & isWarning) || (!x.IsWarning && !isWarning &&
                                                                  x.MeasureType == measureType))
                        .FirstOrDefault();
        }

        /// <summary>
        /// Style must equal the requested one, so a null style finds the generators built without a
        /// style.
        /// </summary>
        public static LocationIconGenerator Select(this LocationIconGenerator[] items, bool isSelected,  Mobile.UI.Map.MarkerStyle style)
        {
            return items.Where(x => x.IsSelected == isSelected && x.Style == style).FirstOrDefault();
        }

        public static DesignIconGenerator Select(this DesignIconGenerator[] items, bool isPrimary)
        {
            return items.Where(x => x.IsPrimary == isPrimary).FirstOrDefault();
        }
    }

    /// <summary>
    /// One variant per size, warning flag and measure type.
    /// </summary>
    internal class MeasurementIconGenerator : MarkerIconGenerator
    {
        public bool IsLarge { get; protected set; }
        public bool IsWarning { get; protected set; }
        public Web.Models.Enum.MeasureType? MeasureType { get; protected set; }

        public MeasurementIconGenerator(Context context, bool isLarge, bool isWarning, Web.Models.Enum.MeasureType? measureType)
        {
            IsLarge = isLarge;
            IsWarning = isWarning;
            MeasureType = measureType;

            int drawableResourceId, layoutResourceId;

            layoutResourceId = isLarge ? Resource.Layout.map_device_large : Resource.Layout.map_device_small;
            var style = Mobile.UI.Map.MarkerStyle.RegularStyle;

            // Warning overrides the measure type: same drawable and WarningStyle for any type.
            if (isWarning)
            {
                drawableResourceId = isLarge
                    ? Resource.Drawable.spot_label_weather_warning
                    : Resource.Drawable.spot_label_weather_warning_small;
                style = Mobile.UI.Map.MarkerStyle.WarningStyle;
            }

            else
            {
                if (measureType.HasValue)
                {
                    switch (measureType.Value)
                    {
                        case Web.Models.Enum.MeasureType.DailyRainfall:
                            drawableResourceId = isLarge
                                ? Resource.Drawable.spot_label_rainfall
                                : Resource.Drawable.spot_label_rainfall_small;
                            break;
                        case Web.Models.Enum.MeasureType.HumiditySensor:
                            drawableResourceId = isLarge
                                ? Resource.Drawable.spot_label_humidity
                                : Resource.Drawable.spot_label_humidity_small;
                            break;
                        case Web.Models.Enum.MeasureType.Temperature:
                            drawableResourceId = isLarge
                                ? Resource.Drawable.spot_label_temperature
                                : Resource.Drawable.spot_label_temperature_small;
                            break;
                        case Web.Models.Enum.MeasureType.WindSpeed:
                            drawableResourceId = isLarge
                                ? Resource.Drawable.spot_label_wind
                                : Resource.Drawable.spot_label_wind_small;
                            break;
                        // Types without their own drawable fall back to the unknown icon, the same
                        // as a null type.
                        default:
                            drawableResourceId = isLarge
                                ? Resource.Drawable.spot_label_unknown
                                : Resource.Drawable.spot_label_unknown_small;
                            break;
                    }
                }
                else
                {
                    drawableResourceId = isLarge
                        ? Resource.Drawable.spot_label_unknown
                        : Resource.Drawable.spot_label_unknown_small;
                }
            }

            Init(context, drawableResourceId, layoutResourceId, style);
        }

        /// <summary>
        /// Builds 12 generators: five type entries (four types plus null) in two sizes, plus two
        /// warnings. A non-null type outside the four matches no non-warning generator in Select.
        /// </summary>
        public static MeasurementIconGenerator[] Create(Context context)
        {
            var measureTypes = CreateMeasureTypes(context);
            var warning = CreateWarning(context);

            return measureTypes.Concat(warning).ToArray();
        }

        /// <summary>
        /// Built with a null type because Select ignores the type for warnings.
        /// </summary>
        private static IEnumerable<MeasurementIconGenerator> CreateWarning(Context context)
        {
            yield return new MeasurementIconGenerator(context, true, true, null);
            yield return new MeasurementIconGenerator(context, false, true, null);
        }

        private static IEnumerable<MeasurementIconGenerator> CreateMeasureTypes(Context context)
        {
            foreach (var item in new Web.Models.Enum.MeasureType?[]
            {
                Web.Models.Enum.MeasureType.DailyRainfall, Web.Models.Enum.MeasureType.HumiditySensor,
                Web.Models.Enum.MeasureType.Temperature, Web.Models.Enum.MeasureType.WindSpeed, null
            })
            {
                yield return new MeasurementIconGenerator(context, true, false, item);
                yield return new MeasurementIconGenerator(context, false, false, item);
            }
        }
    }

    /// <summary>
    /// Current-location variants: selection picks drawable and layout, and SymbolStandaloneStyle
    /// swaps the background for a transparent one.
    /// </summary>
    internal class LocationIconGenerator : MarkerIconGenerator
    {
        public bool IsSelected { get; protected set; }
        /// <summary>
        /// Publicly settable while Select matches on it, so changing it after Create changes which
        /// requests find this generator.
        /// </summary>
        public Mobile.UI.Map.MarkerStyle Style { get; set; }

        public LocationIconGenerator(Context context, bool isSelected, Mobile.UI.Map.MarkerStyle style = null)
        {
            IsSelected = isSelected;
            Style = style;

            var drawableResourceId = isSelected ? Resource.Drawable.point_label_selected : Resource.Drawable.spot_label_weather_icon;
            if (style == Mobile.UI.Map.MarkerStyle.SymbolStandaloneStyle)
            {
                drawableResourceId = Resource.Drawable.transparent;
            }
            var layoutResourceId = isSelected ? Resource.Layout.map_symbol_selected : Resource.Layout.map_device_small;
            
            // A null style is drawn with BoldStyle, but Style stays null, so Select must be asked
            // with null to find it.
            Init(context, drawableResourceId, layoutResourceId, style ?? Mobile.UI.Map.MarkerStyle.BoldStyle);
        }

        /// <summary>
        /// Six variants: selected and unselected, each with no style, SymbolStyle and
        /// SymbolStandaloneStyle.
        /// </summary>
        public static LocationIconGenerator[] Create(Context context)
        {
            return new LocationIconGenerator[]
            {
                new LocationIconGenerator(context, true),
                new LocationIconGenerator(context, false),
                new LocationIconGenerator(context, true, Mobile.UI.Map.MarkerStyle.SymbolStyle),
                new LocationIconGenerator(context, false, Mobile.UI.Map.MarkerStyle.SymbolStyle),
                new LocationIconGenerator(context, true, Mobile.UI.Map.MarkerStyle.SymbolStandaloneStyle),
                new LocationIconGenerator(context, false, Mobile.UI.Map.MarkerStyle.SymbolStandaloneStyle)
            };
        }
    }

    /// <summary>
    /// Design point variants: primary gets the regular icon, non-primary the grey one; both use the
    /// small layout and RegularStyle text.
    /// </summary>
    internal class DesignIconGenerator : MarkerIconGenerator
    {
        public bool IsPrimary { get; protected set; }

        public DesignIconGenerator(Context context, bool isPrimary)
        {
            IsPrimary = isPrimary;

            var drawableResourceId = isPrimary ? Resource.Drawable.spot_label_weather_icon : Resource.Drawable.spot_label_weather_icon_grey;
            var layoutResourceId = Resource.Layout.map_device_small;

            Init(context, drawableResourceId, layoutResourceId, Mobile.UI.Map.MarkerStyle.RegularStyle);
        }

        public static DesignIconGenerator[] Create(Context context)
        {
            return new DesignIconGenerator[]
            {
                new DesignIconGenerator(context, true),
                new DesignIconGenerator(context, false)
            };
        }
    }

    /// <summary>
    /// Fields are only filled by Create's object initializer; an instance from the implicit
    /// constructor has null arrays.
    /// </summary>
    public class MarkerIconGeneratorManager
    {
        MeasurementIconGenerator[] measurementIconGenerators;
        LocationIconGenerator[] locationIconGenerators;
        DesignIconGenerator[] designIconGenerators;
        private IconGenerator GetIconGeneratorCommon(Mobile.UI.Map.IMapMarker marker, bool isSelected)
        {
            // Device markers: accessible ones get the large icon, others the small one.
            if (marker is Mobile.UI.Map.DeviceMarker)
            {
                var mapMarker = (marker as Mobile.UI.Map.DeviceMarker);
                var isAccessible = mapMarker.IsAccessible;
                // A device that is not active is drawn with the warning icon.
                var isWarningActive = !mapMarker.IsActive;
                var effectiveDisplayedMeasureType = mapMarker.EffectiveDisplayedMeasureType;

                return measurementIconGenerators.Select(isAccessible, isWarningActive, effectiveDisplayedMeasureType).Generator;
            }

            if (marker is Mobile.UI.Map.DesignPoint)
            {
                var mapMarker = (marker as Mobile.UI.Map.DesignPoint);
                var isPrimary = mapMarker.IsPrimary;
                
                return designIconGenerators.Select(isPrimary).Generator;
            }

            if (marker is Mobile.UI.Map.CurrentLocationMarker)
            {
                var mapMarker = (marker as Mobile.UI.Map.CurrentLocationMarker);
                
                // isSelected is only used for current-location markers.
                return locationIconGenerators.Select(isSelected, mapMarker.Style).Generator;
            }

            // Any other marker type gets no generator.
            return null;
        }

        public IconGenerator GetIconGenerator(Mobile.UI.Map.IMapMarker marker, bool isSelected)
        {
            return GetIconGeneratorCommon(marker, isSelected);
        }

        public static MarkerIconGeneratorManager Create(Context context)
        {
            return new MarkerIconGeneratorManager
            {
                measurementIconGenerators = MeasurementIconGenerator.Create(context),
                locationIconGenerators = LocationIconGenerator.Create(context),
                designIconGenerators = DesignIconGenerator.Create(context)
            };
        }
    }
}
