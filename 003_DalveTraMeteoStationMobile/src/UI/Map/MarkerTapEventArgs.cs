/*
 * Carries the tapped markers to handlers, and a single marker is wrapped in a one-element array.
 */
namespace DalveTra.MeteoStation.Mobile.UI.Map;

public class MarkerTapEventArgs : EventArgs
{
    public IMapMarker[] Markers { get; set; }

    public MarkerTapEventArgs(IMapMarker marker)
    {
        Markers = [marker];
    }

    public MarkerTapEventArgs(IMapMarker[] markers)
    {
        Markers = markers;
    }
}
