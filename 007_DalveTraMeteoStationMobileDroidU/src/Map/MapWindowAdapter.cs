/*
 * Supplies Google Maps with a 1 by 1 pixel empty TextView for every marker's info window and
 * contents, so selecting a marker shows a practically invisible window instead of the map's
 * default one.
 */
using System;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Views;
using Android.Widget;
using DalveTra.MeteoStation.Mobile.UI.Map;

namespace DalveTra.MeteoStation.Mobile.Droid.UI.Map
{
    public class MapWindowAdapter : Java.Lang.Object, GoogleMap.IInfoWindowAdapter
    {
        View view;

        public MapWindowAdapter(Context context)
        {
            view = new TextView(context) { LayoutParameters = new ViewGroup.LayoutParams(1, 1) };
            view.SetMinimumHeight(1);
            view.SetMinimumWidth(1);
        }

        public View GetInfoContents(Marker marker)
        {
            return view;
        }

        /// <summary>
        /// A non-null result here makes the map use this view for the whole window, so
        /// GetInfoContents is not needed for the frame.
        /// </summary>
        public View GetInfoWindow(Marker marker)
        {
            return view;
        }
    }
}
