/*
 * Message carrying one IsVisible flag, set by its constructor and settable afterwards.
 */
namespace DalveTra.MeteoStation.Mobile.Models.Messages;

public class InfoVisibleMessage
{
    public bool IsVisible { get; set; }

    public InfoVisibleMessage(bool isVisible)
    {
        IsVisible = isVisible;
    }
}
