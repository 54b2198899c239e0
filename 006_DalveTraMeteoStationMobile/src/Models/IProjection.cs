/*
 * Converts between latitude/longitude positions and screen points, in both shared and native
 * coordinates. It also tests whether a position lies within the current projection.
 */
using Xamarin.Forms;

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
