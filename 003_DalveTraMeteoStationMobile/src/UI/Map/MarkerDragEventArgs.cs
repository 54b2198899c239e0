/*
 * Carries the dragged markers to handlers, and a single marker is wrapped in a one-element array.
 */
namespace DalveTra.MeteoStation.Mobile.UI.Map;

public class MarkerDragEventArgs : EventArgs
{
    public IMapMarker[] Markers { get; set; }

    public MarkerDragEventArgs(IMapMarker marker)
    {
        Markers = [marker];
    }

    public MarkerDragEventArgs(IMapMarker[] markers)
    {
        Markers = markers;
    }
}
