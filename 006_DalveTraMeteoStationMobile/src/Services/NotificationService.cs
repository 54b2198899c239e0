/*
 * Gets the server's notifications and hides those the user has already read, keeping the read IDs
 * as a list in the local cache under NotificationUtils.NOTIFICATIONS_KEY. GetActiveNotifications
 * filters by that list, and MarkAsRead adds IDs to it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Akavache;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Mobile.Services
{
    class NotificationService : BaseService
    {
        public NotificationService(string token) : base(token) { }

        public async Task<IEnumerable<Notification>> GetActiveNotifications()
        {
            var oldNotifications = new List<int>();

            try
            {
                var notifications = await cache.GetObject<List<int>>(NotificationUtils.NOTIFICATIONS_KEY);
                oldNotifications = notifications;
            }
            catch (System.Exception e)
            {
                // Any cache failure, including a missing key, is swallowed, and the read list
                // stays empty, so every notification is treated as unread.
                _ = e.Message;
            }

            if (oldNotifications == null)
            {
                oldNotifications = new List<int>();
            }

            var model = await GetAsync<ObservableCollection<Notification>>(Urls.Notification_Index, bypassCache: true);
            if (model.Data != null)
            {
                // For example, if IDs 1 and 2 are stored and the server returns 1, 2 and 3, only
                // notification 3 is returned.
                return model.Data.ToList().Where(x => !oldNotifications.Contains(x.ID)).ToList();
            }

            return Enumerable.Empty<Notification>();
        }

        public async Task<bool> MarkAsRead(IEnumerable<Notification> notifications)
        {
            bool result = true;
            var oldNotifications = new List<int>();

            try
            {
                oldNotifications = await cache.GetObject<List<int>>(NotificationUtils.NOTIFICATIONS_KEY);
            }
            catch (System.Exception)
            {
                // The IDs are still saved below; when the read fails, the stored list is replaced
                // by only the IDs passed in this call, and false reports that.
                result = false;
            }

            if (oldNotifications == null)
            {
                oldNotifications = new List<int>();
            }

            oldNotifications.AddRange(notifications.Select(x => x.ID));

            await cache.SetObject(NotificationUtils.NOTIFICATIONS_KEY, oldNotifications);

            return result;
        }
    }
}
