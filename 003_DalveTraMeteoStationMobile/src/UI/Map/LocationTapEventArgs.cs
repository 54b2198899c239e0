/*
 * Carries the map location of a tap to event handlers.
 */
using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.UI.Map;

public class LocationTapEventArgs : EventArgs
{
    public Location Location { get; set; }

    public LocationTapEventArgs(Location location)
    {
        Location = location;
    }
}
