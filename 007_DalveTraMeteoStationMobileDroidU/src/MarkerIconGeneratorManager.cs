/*
 * Builds, once per Context, a fixed set of preconfigured marker icon generators for each kind of
 * map marker, and picks the one that fits a given marker. MarkerIconGeneratorManager.Create fills
 * four arrays by calling each generator type's static Create. GetIconGenerator then checks the
 * marker's runtime type, reads its flags and looks up a matching entry through the Select
 * extension methods. Each generator subclass records the flags it was built for and passes its
 * graphic, padding and style to the inherited Init. Create must run before GetIconGenerator,
 * because the arrays are only assigned there.
 */
using System.Collections.Generic;
using System.Linq;

using Android.Content;

using Com.Google.Maps.Android.UI;

using DalveTra.MeteoStation.Mobile.UI.Map;
using DalveTra.MeteoStation.Mobile.UI.Nitro.Map;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    /// <summary>
    /// Extension methods that search a prebuilt array for the first generator whose recorded flags
    /// equal the requested ones; through FirstOrDefault, each returns null when nothing matches.
    /// </summary>
    internal static class IconGeneratorSelectionHelper
    {
        public static MeasurementIconGenerator Select(
            this MeasurementIconGenerator[] items,
            bool isLarge,
            bool isWarning,
            MeasureType? measureType)
        {
            // Filters on size first, then on warning state. A warning request accepts any warning
            // generator whatever its measure type, while a non-warning request needs an exact
            // MeasureType match, where null matches only the entry built with null. For example,
            // isLarge true, isWarning true and Humidity picks the large warning generator, which
            // was built with a null measure type.
            var item = items
                .Where(x => x.IsLarge == isLarge)
                .Where(x =>
                {
                    if (x.IsWarning && isWarning)
                    {
                        return true;
                    }
                    else if (x.IsWarning == false && isWarning == false)
                    {
                        return x.MeasureType == measureType;
                    }
                    // A mix of warning and non-warning never matches, so a warning request cannot
                    // fall back to a measure-type icon.
                    return false;
                })
                .FirstOrDefault();

            return item;
        }

        public static LocationIconGenerator Select(
            this LocationIconGenerator[] items,
            bool isSelected)
        {
            var item = items
                .FirstOrDefault(x => x.IsSelected == isSelected);
            return item;
        }

        public static DesignIconGenerator Select(
            this DesignIconGenerator[] items,
            bool isPrimary)
        {
            var item = items
                .FirstOrDefault(x => x.IsPrimary == isPrimary);
            return item;
        }

        public static ProbeIconGenerator Select(
            this ProbeIconGenerator[] items,
            bool isPending)
        {
            var item = items
                .FirstOrDefault(x => x.IsPending == isPending);
            return item;
        }
    }

    /// <summary>
    /// Generator for device measurement markers, told apart by size, warning state and measure
    /// type; Select relies on these three properties.
    /// </summary>
    internal class MeasurementIconGenerator : MarkerIconGenerator
    {
        public bool IsLarge { get; protected set; }
        public bool IsWarning { get; protected set; }
        public MeasureType? MeasureType { get; protected set; }

        public MeasurementIconGenerator(Context context, bool isLarge, bool isWarning, MeasureType? measureType)
        {
            IsLarge = isLarge;
            IsWarning = isWarning;
            MeasureType = measureType;

            // Large and small markers get different text padding values; each branch below assigns
            // graphicId, so Init always receives one.
            int textPadding = isLarge ? 2131427381 : 2131427382;
            int graphicId;
            MarkerStyle markerStyle = MarkerStyle.RegularStyle;

            // Warning takes precedence over the measure type: the graphic depends only on size,
            // and the style switches to WarningStyle.
            if (isWarning)
            {
                graphicId = isLarge ? 2131165388 : 2131165397;
                markerStyle = MarkerStyle.WarningStyle;
            }
            else
            {
                switch (measureType)
                {
                    case MeasureType.Humidity:
                        graphicId = isLarge ? 2131165382 : 2131165391;
                        break;
                    case MeasureType.Pressure:
                        graphicId = isLarge ? 2131165387 : 2131165396;
                        break;
                    case MeasureType.Precipitation:
                        graphicId = isLarge ? 2131165386 : 2131165395;
                        break;
                    case MeasureType.Snow:
                        graphicId = isLarge ? 2131165389 : 2131165398;
                        break;
                    // A null measure type, and any type not listed above, shares this pair of
                    // graphics.
                    default:
                        graphicId = isLarge ? 2131165383 : 2131165392;
                        break;
                }
            }

            Init(context, graphicId, textPadding, markerStyle);
        }

        /// <summary>
        /// Yields twelve generators: five measure-type slots (four types plus null) for each of two
        /// sizes, followed by the two warning ones. No two entries carry the same flags, so Select
        /// finds at most one match.
        /// </summary>
        public static MeasurementIconGenerator[] Create(Context context)
        {
            var values = new List<MeasurementIconGenerator>();

            values.AddRange(CreateMeasureTypes(context));

            values.AddRange(CreateWarning(context));

            return values.ToArray();
        }

        private static IEnumerable<MeasurementIconGenerator> CreateWarning(Context context)
        {
            // Warning generators carry a null measure type because Select ignores it for warnings.
            yield return new MeasurementIconGenerator(context, true, isWarning: true, measureType: null);
            yield return new MeasurementIconGenerator(context, false, isWarning: true, measureType: null);
        }

        private static IEnumerable<MeasurementIconGenerator> CreateMeasureTypes(Context context)
        {
            // The null entry provides a match for devices whose displayed measure type is null.
            var types = new MeasureType?[] { MeasureType.Humidity, MeasureType.Pressure, MeasureType.Precipitation, MeasureType.Snow, null };

            foreach (var item in types)
            {
                yield return new MeasurementIconGenerator(context, true, isWarning: false, measureType: item);
                yield return new MeasurementIconGenerator(context, false, isWarning: false, measureType: item);
            }
        }
    }

    /// <summary>
    /// Generator for the current-location marker, with one variant for the selected state and one
    /// for the unselected state, both in BoldStyle.
    /// </summary>
    internal class LocationIconGenerator : MarkerIconGenerator
    {
        public bool IsSelected { get; protected set; }

        public LocationIconGenerator(Context context, bool isSelected)
        {
            IsSelected = isSelected;

            // The unselected graphic uses the same value as a primary DesignIconGenerator.
            int graphicId = isSelected ? 2131165427 : 2131165390;
            int textPadding = isSelected ? 2131427383 : 2131427382;

            Init(context, graphicId, textPadding, MarkerStyle.BoldStyle);
        }

        public static LocationIconGenerator[] Create(Context context)
        {
            return new[]
            {
                new LocationIconGenerator(context, isSelected: true),
                new LocationIconGenerator(context, isSelected: false),
            };
        }
    }

    /// <summary>
    /// Generator for design points, split by primary flag; both variants use the same padding and
    /// RegularStyle.
    /// </summary>
    internal class DesignIconGenerator : MarkerIconGenerator
    {
        public bool IsPrimary { get; protected set; }

        public DesignIconGenerator(Context context, bool isPrimary)
        {
            IsPrimary = isPrimary;

            int graphicId = isPrimary ? 2131165390 : 2131165393;
            int textPadding = 2131427382;

            Init(context, graphicId, textPadding, MarkerStyle.RegularStyle);
        }

        public static DesignIconGenerator[] Create(Context context)
        {
            return new[]
            {
                new DesignIconGenerator(context, isPrimary: true),
                new DesignIconGenerator(context, isPrimary: false),
            };
        }
    }

    /// <summary>
    /// Generator for probe markers; graphic and padding are fixed, and only the style depends on
    /// the pending flag.
    /// </summary>
    internal class ProbeIconGenerator : MarkerIconGenerator
    {
        public bool IsPending { get; protected set; }

        public ProbeIconGenerator(Context context, bool isPending)
        {
            IsPending = isPending;

            int graphicId = 2131165394;
            int textPadding = 2131427385;
            MarkerStyle markerStyle =
                isPending
                ? MarkerStyle.SymbolStyle
                : MarkerStyle.RegularStyle;

            Init(context, graphicId, textPadding, markerStyle);
        }

        public static ProbeIconGenerator[] Create(Context context)
        {
            return new[]
            {
                new ProbeIconGenerator(context, isPending: true),
                new ProbeIconGenerator(context, isPending: false),
            };
        }
    }

    /// <summary>
    /// Holds one array of generators per marker kind and maps each marker to the IconGenerator of
    /// its matching entry; instances come from Create.
    /// </summary>
    public class MarkerIconGeneratorManager
    {
        ProbeIconGenerator[] probeIconGenerators;
        MeasurementIconGenerator[] measurementIconGenerators;
        LocationIconGenerator[] locationIconGenerators;
        DesignIconGenerator[] designIconGenerators;

        public IconGenerator GetIconGenerator(IMapMarker marker, bool isSelected)
        {
            // Probe markers are handled ahead of the common path and pick by their pending state,
            // ignoring isSelected.
            if (marker is ProbeMarker)
            {
                return probeIconGenerators.Select((marker as ProbeMarker).IsPending).Generator;
            }

            return GetIconGeneratorCommon(marker, isSelected);
        }

        public static MarkerIconGeneratorManager Create(Context context)
        {
            var factory = new MarkerIconGeneratorManager();

            factory.probeIconGenerators = ProbeIconGenerator.Create(context);
            factory.measurementIconGenerators = MeasurementIconGenerator.Create(context);
            factory.locationIconGenerators = LocationIconGenerator.Create(context);
            factory.designIconGenerators = DesignIconGenerator.Create(context);

            return factory;
        }

        private IconGenerator GetIconGeneratorCommon(IMapMarker marker, bool isSelected)
        {
            if (marker is DeviceMarker)
            {
                var deviceMarker = marker as DeviceMarker;

                // An accessible device gets the large generator, and an inactive one gets the
                // warning generator. For example, accessible, active and Pressure gives the large
                // Pressure generator; inaccessible and inactive gives the small warning one.
                var isAccessible = deviceMarker.IsAccessible;
                var isWarning = !deviceMarker.IsActive;
                var measureType = deviceMarker.EffectiveDisplayedMeasureType;

                var markerModel = measurementIconGenerators.Select(isAccessible, isWarning, measureType);
                return markerModel.Generator;
            }
            else if (marker is DesignPoint)
            {
                var isPrimary = (marker as DesignPoint).IsPrimary;

                var markerModel = designIconGenerators.Select(isPrimary);
                return markerModel.Generator;
            }
            else if (marker is CurrentLocationMarker)
            {
                // Only the current-location marker takes its variant from isSelected.
                var markerModel = locationIconGenerators.Select(isSelected);
                return markerModel.Generator;
            }

            // Markers of any other type get no generator.
            return null;
        }
    }
}
