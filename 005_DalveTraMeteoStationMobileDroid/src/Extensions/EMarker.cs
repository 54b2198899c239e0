/*
 * Gives map markers a BringOnTop call, done by opening their info window.
 */
using Android.Gms.Maps.Model;

namespace DalveTra.MeteoStation.Mobile.Droid.Extensions;

public static class EMarker {
    public static void BringOnTop(this Marker marker) {
        marker.ShowInfoWindow();
    }
}
