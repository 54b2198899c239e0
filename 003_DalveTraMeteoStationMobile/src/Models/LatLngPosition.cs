/*
 * Holds a latitude and longitude as doubles, built either from the web models' position types or
 * from raw double or decimal pairs.
 */
using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.Models;

public class LatLngPosition
{
    public double Latitude { get; set; }
    public double Longitude { get; set; }
    /// <summary>
    /// None of the constructors set this flag, so it stays false unless a caller assigns it.
    /// </summary>
    public bool IsGps { get; set; }

    public LatLngPosition(DevicePosition d)
    {
        Latitude = (double)d.Point.Latitude;
        Longitude = (double)d.Point.Longitude;
    }

    public LatLngPosition(Web.Models.Location location)
    {
        Latitude = (double)location.Latitude;
        Longitude = (double)location.Longitude;
    }

    public LatLngPosition(double latitude, double longitude)
    {
        Latitude = latitude;
        Longitude = longitude;
    }

    public LatLngPosition(decimal latitude, decimal longitude)
    {
        Latitude = (double)latitude;
        Longitude = (double)longitude;
    }
}
