/*
 * Handler signature taking the sender and NotificationEventArgs for notification events.
 */
namespace DalveTra.MeteoStation.Mobile.Events
{
    public delegate void NotificationEventHandler(object sender, NotificationEventArgs e);
}
