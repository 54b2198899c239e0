namespace DalveTra.MeteoStation.Mobile.UI;

/// <summary>
/// A transparent area over a list row that takes the row's touches.
/// </summary>
public class GestureTrap : ContentView
{
    public GestureTrap()
    {
        BackgroundColor = Colors.Transparent;
    }
}
