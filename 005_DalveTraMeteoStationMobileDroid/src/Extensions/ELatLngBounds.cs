/*
 * Extension helpers that measure a LatLngBounds span and grow it around its centre;
 * GetExpandedSize builds on both delta methods.
 */
using Android.Gms.Maps.Model;

namespace DalveTra.MeteoStation.Mobile.Droid.Extensions;

public static class ELatLngBounds {
    public static double GetLngDelta(this LatLngBounds bounds) {
        return bounds.Northeast.Longitude - bounds.Southwest.Longitude;
    }

    public static double GetLatDelta(this LatLngBounds bounds) {
        return bounds.Northeast.Latitude - bounds.Southwest.Latitude;
    }

    public static LatLngBounds GetExpandedSize(this LatLngBounds bounds, double scaleFactor = 1.0) {
        // Half the extra scale goes to each side, so the span is multiplied by scaleFactor:
        // latitude -1 to 1 (delta 2) with factor 3 gives 1, moving each edge by 2 to -3 and 3.
        double expandDistance = (scaleFactor - 1.0) / 2.0;

        double latDelta = bounds.GetLatDelta();
        double lngDelta = bounds.GetLngDelta();

        LatLng southwest = new LatLng(
            bounds.Southwest.Latitude - latDelta * expandDistance,
            bounds.Southwest.Longitude - lngDelta * expandDistance);

        LatLng northeast = new LatLng(
            bounds.Northeast.Latitude + latDelta * expandDistance,
            bounds.Northeast.Longitude + lngDelta * expandDistance);

        return new LatLngBounds(southwest, northeast);
    }
}
