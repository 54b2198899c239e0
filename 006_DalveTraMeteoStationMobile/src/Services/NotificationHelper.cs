/*
 * Keeps a process-wide queue of pending actions and passes incoming push notifications to the
 * running app through MessagingCenter. Actions are stored in a concurrent dictionary, so enqueue
 * and dequeue may run on different threads; notifications for display are sent on the main thread.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Akavache;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Web.Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.Services
{
    public static class NotificationHelper
    {
        /// <summary>
        /// Each key holds at most one pending action.
        /// </summary>
        private static readonly ConcurrentDictionary<string, string> actions = new ConcurrentDictionary<string, string>();

        public static void EnqueueAction(string key, string value)
        {
            // If the key is already queued, the new value replaces the old one and the earlier
            // action is lost.
            actions.AddOrUpdate(key, value, (existingKey, existingValue) => value);
        }

        public static bool TryDequeueAction(out KeyValuePair<string, string> pair)
        {
            if (actions.Keys.Any())
            {
                // ConcurrentDictionary keeps no order, so the action removed here is not
                // necessarily the oldest one.
                var key = actions.Keys.FirstOrDefault();
                // TryRemove can fail if another thread took the same key first; the method then
                // reports false, even if other actions are still queued.
                if (actions.TryRemove(key, out var value))
                {
                    pair = new KeyValuePair<string, string>(key, value);
                    return true;
                }
            }

            pair = default;
            return false;
        }

        public static void HandleIncomingNotification(string title, string body, IDictionary<string, string> data, bool displayInApp = false)
        {
            // The badge count is forwarded only when the data has a "badge" entry that parses as
            // an integer, such as "3", and the app is running.
            if (data.TryGetValue("badge", out var badgeValue) &&
                    int.TryParse(badgeValue, out var badgeCount) &&
                    Application.Current != null)
            {
                MessagingCenter.Send((App)Application.Current, "PendingAlarmsExactCountMessage", (int?)badgeCount);
            }

            if (displayInApp)
            {
                ShowNotification(title, body);
            }
        }        

        public static void ShowNotification(string title, string content)
        {
            ShowNotification(new Notification { Title = title, Content = content });
        }

        public static void ShowNotification(Notification notification)
        {
            // MessagingCenter subscribers update the UI, so the send is moved to the main thread;
            // Application.Current is checked inside the callback, where it is actually used.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (Application.Current != null)
                {
                    MessagingCenter.Send((App)Application.Current, "MainPage.Notification", notification);
                }
            });
        }
    }
}
