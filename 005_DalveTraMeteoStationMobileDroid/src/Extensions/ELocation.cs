/*
 * Converts between the web model Location and the map LatLng in both directions, so map code and
 * server data share coordinates.
 */
using Android.Gms.Maps.Model;
using DalveTra.MeteoStation.Web.Models;

using NetLocation = DalveTra.MeteoStation.Web.Models.Location;

namespace DalveTra.MeteoStation.Mobile.Droid.Extensions;

public static class ELocation {
    public static LatLng ToLatLng(this NetLocation location) {
        // The model's coordinates are cast explicitly to double for LatLng.
        return new LatLng((double)location.Latitude, (double)location.Longitude);
    }

    public static NetLocation ToLocation(this LatLng location) {
        return new NetLocation(location.Latitude, location.Longitude);
    }
}
