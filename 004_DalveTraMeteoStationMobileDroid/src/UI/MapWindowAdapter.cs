/*
 * Gives Google Maps the same 1×1 pixel empty TextView as both the info window and its contents, so
 * a marker tap draws next to nothing.
 */
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Views;
using Android.Widget;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class MapWindowAdapter : Java.Lang.Object, GoogleMap.IInfoWindowAdapter
    {
        private View view;

        public MapWindowAdapter(Context context)
        {
            view = new TextView(context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(1, 1)
            };

            view.SetMinimumHeight(1);
            view.SetMinimumWidth(1);
        }

        #region IInfoWindowAdapter

        /// <summary>
        /// One shared view instance is returned for every marker, and the marker is not read.
        /// </summary>
        public View GetInfoContents(Marker marker)
        {
            return view;
        }

        public View GetInfoWindow(Marker marker)
        {
            return view;
        }

        #endregion
    }
}
