/*
 * Message carrying one IsEnabled flag, set by its constructor and settable afterwards.
 */
namespace DalveTra.MeteoStation.Mobile.Models.Messages;

public class EnableRefreshMessage
{
    public bool IsEnabled { get; set; }

    public EnableRefreshMessage(bool isEnabled)
    {
        IsEnabled = isEnabled;
    }
}
