/*
 * Holds every prebuilt marker icon generator and maps a map marker to the IconGenerator that
 * should draw it. Instances come from Create, which fills the three generator arrays once for a
 * context. Lookup dispatches on the marker's concrete type and hands the marker's flags to the
 * matching Select extension.
 */
using Android.Content;
using Android.Gms.Maps.Utils.UI;
using DalveTra.MeteoStation.Mobile.UI.Map;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class MarkerIconGeneratorManager
    {
        private MeasurementIconGenerator[] measurementIconGenerators;
        private LocationIconGenerator[] locationIconGenerators;
        private DesignIconGenerator[] designIconGenerators;

        private IconGenerator GetIconGeneratorCommon(IMapMarker marker, bool isSelected)
        {
            if (marker is DeviceMarker)
            {
                var deviceMarker = marker as DeviceMarker;
                var isAccessible = deviceMarker.IsAccessible;
                var isAlert = !deviceMarker.IsActive;
                var measureType = deviceMarker.EffectiveDisplayedMeasureType;

                // The accessible flag picks the large variant. An inactive device gets the warning
                // icon whatever its displayed measure type.
                return measurementIconGenerators.Select(isAccessible, isAlert, measureType).Generator;
            }

            if (marker is DesignPoint)
            {
                return designIconGenerators.Select(((DesignPoint)marker).IsPrimary).Generator;
            }

            if (marker is CurrentLocationMarker)
            {
                // The selection state comes from the caller, while the style comes from the marker
                // itself.
                return locationIconGenerators.Select(isSelected, ((CurrentLocationMarker)marker).Style).Generator;
            }

            // Markers of any other type get no generator.
            return null;
        }

        public IconGenerator GetIconGenerator(IMapMarker marker, bool isSelected)
        {
            return GetIconGeneratorCommon(marker, isSelected);
        }

        public static MarkerIconGeneratorManager Create(Context context)
        {
            var result = new MarkerIconGeneratorManager();
            result.measurementIconGenerators = MeasurementIconGenerator.Create(context);
            result.locationIconGenerators = LocationIconGenerator.Create(context);
            result.designIconGenerators = DesignIconGenerator.Create(context);
            return result;
        }
    }
}
