/*
 * Provides one shared public string, NOTIFICATIONS_KEY; the class has no other state or behaviour.
 */
namespace DalveTra.MeteoStation.Mobile
{
    public class NotificationUtils
    {
        public NotificationUtils()
        {
        }

        public static readonly string NOTIFICATIONS_KEY = "notifications";
    }
}
