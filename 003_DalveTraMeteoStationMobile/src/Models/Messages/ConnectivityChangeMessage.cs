/*
 * Wraps a connectivity change event and counts as online only when network access is Internet; any
 * other access level counts as offline.
 */
namespace DalveTra.MeteoStation.Mobile.Models.Messages;

public class ConnectivityChangeMessage
{
    public bool Online { get; set; }

    public ConnectivityChangedEventArgs Event { get; set; }

    public ConnectivityChangeMessage(ConnectivityChangedEventArgs @event)
    {
        this.Event = @event;
        this.Online = @event.NetworkAccess == NetworkAccess.Internet;
    }
}
