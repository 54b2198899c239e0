/*
 * Builds marker icon generators for design points. The primary variant uses the marker_m drawable
 * and the secondary one uses the gray drawable; both use the medium marker layout and the regular
 * style. Create returns one of each, so a caller can pick one by IsPrimary.
 */
using Android.Content;
using DalveTra.MeteoStation.Mobile.UI.Map;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    internal class DesignIconGenerator : MarkerIconGenerator
    {
        public bool IsPrimary { get; protected set; }

        public DesignIconGenerator(Context context, bool isPrimary)
        {
            IsPrimary = isPrimary;
            var drawableResourceId = isPrimary ? Resource.Drawable.marker_m : Resource.Drawable.marker_m_gray;
            var layoutResourceId = Resource.Layout.map_marker_medium;
            Init(context, drawableResourceId, layoutResourceId, MarkerStyle.RegularStyle);
        }

        public static DesignIconGenerator[] Create(Context context)
        {
            return new DesignIconGenerator[]
            {
                new DesignIconGenerator(context, true),
                new DesignIconGenerator(context, false),
            };
        }
    }
}
