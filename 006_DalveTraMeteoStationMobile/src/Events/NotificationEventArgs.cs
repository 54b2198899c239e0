/*
 * Passes a Notification model to event handlers; unlike the sibling event args, its property stays
 * settable after construction.
 */
using DalveTra.MeteoStation.Web.Models;
using System;

namespace DalveTra.MeteoStation.Mobile.Events
{
    public class NotificationEventArgs : EventArgs
    {
        public Notification Notification { get; set; }

        public NotificationEventArgs(Notification notification)
        {
            Notification = notification;
        }
    }
}
