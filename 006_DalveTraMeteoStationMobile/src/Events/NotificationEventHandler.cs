/*
 * Delegate for handlers that receive the sender and a NotificationEventArgs.
 */
namespace DalveTra.MeteoStation.Mobile.Events
{
    public delegate void NotificationEventHandler(object sender, NotificationEventArgs e);
}
