/*
 * Converts between geographic positions and screen points in both directions, and tests whether a
 * position lies within the projection. Native-coordinate variants of both conversions are also
 * provided.
 */
using Microsoft.Maui.Graphics;

namespace DalveTra.MeteoStation.Mobile.Models
{
    public interface IProjection
    {
        bool Contains(LatLngPosition position);

        bool Contains(double latitude, double longitude);

        Point ToScreenLocation(LatLngPosition position);

        LatLngPosition FromScreenLocation(Point point);

        Point ToScreenLocationNative(LatLngPosition position);

        LatLngPosition FromScreenLocationNative(Point point);
    }
}
