/*
 * Builds marker icon generators for the current-location marker, keyed by whether it is selected
 * and by its MarkerStyle. Selected markers use the pin drawable and pin layout, and the others use
 * the medium marker. The standalone symbol style swaps the drawable for a transparent one. Create
 * returns six variants: selected and unselected for a null style, the symbol style and the
 * standalone symbol style.
 */
using Android.Content;
using DalveTra.MeteoStation.Mobile.UI.Map;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    internal class LocationIconGenerator : MarkerIconGenerator
    {
        public bool IsSelected { get; protected set; }

        public MarkerStyle Style { get; set; }

        public LocationIconGenerator(Context context, bool isSelected, MarkerStyle style = null)
        {
            IsSelected = isSelected;
            // Style keeps the passed value, even null, so Select can match a marker whose style is
            // null. Only the rendering below falls back to BoldStyle.
            Style = style;

            var drawableResourceId = isSelected ? Resource.Drawable.pin_l : Resource.Drawable.marker_m;
            if (style == MarkerStyle.SymbolStandaloneStyle)
            {
                drawableResourceId = Resource.Drawable.transparent;
            }
            var layoutResourceId = isSelected ? Resource.Layout.map_marker_pin : Resource.Layout.map_marker_medium;
            Init(context, drawableResourceId, layoutResourceId, style ?? MarkerStyle.BoldStyle);
        }

        public static LocationIconGenerator[] Create(Context context)
        {
            return new LocationIconGenerator[]
            {
                new LocationIconGenerator(context, true),
                new LocationIconGenerator(context, false),
                new LocationIconGenerator(context, true, MarkerStyle.SymbolStyle),
                new LocationIconGenerator(context, false, MarkerStyle.SymbolStyle),
                new LocationIconGenerator(context, true, MarkerStyle.SymbolStandaloneStyle),
                new LocationIconGenerator(context, false, MarkerStyle.SymbolStandaloneStyle),
            };
        }
    }
}
