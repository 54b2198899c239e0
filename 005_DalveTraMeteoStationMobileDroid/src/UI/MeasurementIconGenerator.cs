/*
 * Builds marker icon generators for measurement devices, one for each combination of size, warning
 * state and measure type. The constructor picks a large or medium layout and a drawable. Warning
 * icons use the warning drawable with WarningStyle. Other icons use the drawable for Air, Rain,
 * Wind or Soil, or a blank drawable for any other type or null, with RegularStyle. Create builds
 * the whole set up front, so a lookup only compares properties.
 */
using Android.Content;
using DalveTra.MeteoStation.Mobile.UI.Map;
using DalveTra.MeteoStation.Web.Models.Enum;
using System.Collections.Generic;
using System.Linq;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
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

            int iconResource;
            var layoutResourceId = isLarge ? Resource.Layout.map_marker_large : Resource.Layout.map_marker_medium;
            // RegularStyle is the default; only the warning branch replaces it.
            var style = MarkerStyle.RegularStyle;

            if (isWarning)
            {
                iconResource = isLarge ? Resource.Drawable.marker_l_warning : Resource.Drawable.marker_m_warning;
                style = MarkerStyle.WarningStyle;
            }
            else
            {
                switch (measureType)
                {
                    case Web.Models.Enum.MeasureType.Air:
                        iconResource = isLarge ? Resource.Drawable.marker_l_air : Resource.Drawable.marker_m_air;
                        break;

                    case Web.Models.Enum.MeasureType.Rain:
                        iconResource = isLarge ? Resource.Drawable.marker_l_rain : Resource.Drawable.marker_m_rain;
                        break;

                    case Web.Models.Enum.MeasureType.Wind:
                        iconResource = isLarge ? Resource.Drawable.marker_l_wind : Resource.Drawable.marker_m_wind;
                        break;

                    case Web.Models.Enum.MeasureType.Soil:
                        iconResource = isLarge ? Resource.Drawable.marker_l_soil : Resource.Drawable.marker_m_soil;
                        break;

                    default:
                        iconResource = isLarge ? Resource.Drawable.marker_l_blank : Resource.Drawable.marker_m_blank;
                        break;
                }
            }

            Init(context, iconResource, layoutResourceId, style);
        }

        public static MeasurementIconGenerator[] Create(Context context)
        {
            // Five types times two sizes gives ten type generators, and two warning generators
            // follow them, twelve in all. Each combination appears once, so FirstOrDefault never
            // has to choose between duplicates.
            var measureTypeGenerators = CreateMeasureTypes(context);
            var warningGenerators = CreateWarning(context);
            return measureTypeGenerators
                .Concat(warningGenerators)
                .ToArray();
        }

        /// <summary>
        /// Warning generators carry a null type, because Select ignores the type when matching
        /// warnings.
        /// </summary>
        private static IEnumerable<MeasurementIconGenerator> CreateWarning(Context context)
        {
            yield return new MeasurementIconGenerator(context, true, true, null);
            yield return new MeasurementIconGenerator(context, false, true, null);
        }

        private static IEnumerable<MeasurementIconGenerator> CreateMeasureTypes(Context context)
        {
            // Null is included so that a device with no displayed measure type still finds its
            // blank icon.
            var items = new MeasureType?[]
            {
                Web.Models.Enum.MeasureType.Air,
                Web.Models.Enum.MeasureType.Soil,
                Web.Models.Enum.MeasureType.Rain,
                Web.Models.Enum.MeasureType.Wind,
                null,
            };

            foreach (var item in items)
            {
                // These sequences are lazy; the ToArray in Create runs them once, so each
                // generator is built a single time.
                yield return new MeasurementIconGenerator(context, true, false, item);
                yield return new MeasurementIconGenerator(context, false, false, item);
            }
        }
    }
}
