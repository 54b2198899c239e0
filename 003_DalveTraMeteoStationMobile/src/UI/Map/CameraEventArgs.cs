using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.UI.Map;

/// <summary>
/// The camera of the map after it moved or came to rest.
/// </summary>
public class CameraEventArgs : EventArgs
{
    public CameraView CameraView { get; }

    public CameraEventArgs(CameraView cameraView)
    {
        CameraView = cameraView;
    }
}
