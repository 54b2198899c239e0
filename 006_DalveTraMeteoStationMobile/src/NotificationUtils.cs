/*
 * Holds the "notifications" key as a shared constant; instances carry no state and the constructor
 * does nothing.
 */
namespace DalveTra.MeteoStation.Mobile
{
    public class NotificationUtils
    {
        #region Ctor

        public NotificationUtils()
        {
        }

        #endregion

        #region public static fields

        public static readonly string NOTIFICATIONS_KEY = "notifications";

        #endregion
    }
}
