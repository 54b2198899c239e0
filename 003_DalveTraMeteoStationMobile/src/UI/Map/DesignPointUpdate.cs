using Location = DalveTra.MeteoStation.Web.Models.Location;

namespace DalveTra.MeteoStation.Mobile.UI.Map;

/// <summary>
/// A design point being dragged: the point, its place in the outline and the location it moves to.
/// </summary>
public class DesignPointUpdate
{
    public DesignPoint Point { get; set; }

    public int Index { get; set; }

    public Location Location { get; set; }
}
