/*
 * Event data wrapping one Notification, which subscribers may replace because its setter is
 * public.
 */
using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.Events;

public class NotificationEventArgs : EventArgs
{
    public Notification Notification { get; set; }

    public NotificationEventArgs(Notification notification)
    {
        Notification = notification;
    }
}
