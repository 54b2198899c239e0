/*
 * Carries the map projection that the overlay stores and draws against on refresh.
 */
using DalveTra.MeteoStation.Mobile.Models;

namespace DalveTra.MeteoStation.Mobile.UI.Map;

public class ProjectionEventArgs : EventArgs
{
    public IProjection Projection { get; set; }

    public ProjectionEventArgs(IProjection projection)
    {
        Projection = projection;
    }
}
