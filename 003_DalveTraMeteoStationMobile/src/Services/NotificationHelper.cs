/*
 * Handles incoming push notifications and in-app notification display, mostly by broadcasting
 * messages through WeakReferenceMessenger. A push payload can carry a badge count, which is
 * forwarded as an exact pending-alarm count. A keyed action queue lets one part of the app leave
 * string actions for another to pick up. Active notifications are fetched from NotificationService
 * at start-up and again on resume once its 18-hour refresh window has passed. The didStartUpCheck
 * flag makes the first resume check after start-up a no-op.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.ApplicationModel;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models.Alarm;
using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.Services
{
    public static class NotificationHelper
    {
        static bool didStartUpCheck = false;
        /// <summary>
        /// Handles an incoming push notification
        /// </summary>
        /// <param name="title">Notification title</param>
        /// <param name="body">Notification body</param>
        /// <param name="data">Notification data</param>
        /// <param name="displayInApp"><see langword="true"/> to show the notification inside the app.</param>
        public static void HandleIncomingNotification(string? title, string? body, IDictionary<string, string> data, bool displayInApp = false)
        {
            // The badge is forwarded only if the key exists, parses as an int and an application
            // is running; a non-numeric badge is ignored without error.
            if (data.TryGetValue("badge", out var badge) &&
                    int.TryParse(badge, out var badgeCount) &&
                    Microsoft.Maui.Controls.Application.Current != null)
            {
                WeakReferenceMessenger.Default.Send(new PendingAlarmsExactCountMessage(badgeCount));
            }

            // Show notification if so requested
            if (displayInApp)
            {
                ShowNotification(title, body);
            }
        }

        private static readonly ConcurrentDictionary<string, string> actions = new();

        public static void EnqueueAction(string key, string value)
        {
            // A later value for the same key replaces the pending one, so at most one action per
            // key waits.
            actions.AddOrUpdate(key, value, (existingKey, existingValue) => value);
        }

        /// <summary>
        /// Removes one pending action and returns true, or returns false with a default pair when
        /// none can be taken. ConcurrentDictionary key order is unspecified, so actions don't come
        /// out in insertion order.
        /// </summary>
        public static bool TryDequeueAction(out KeyValuePair<string, string> pair)
        {
            if (actions.Keys.Any())
            {
                var key = actions.Keys.FirstOrDefault();
                if (actions.TryRemove(key, out var value))
                {
                    pair = new KeyValuePair<string, string>(key, value);
                    return true;
                }
            }
            pair = default;
            return false;
        }

        private static void CheckForNotifications()
        {
            ETask
            .Run(async () =>
            {
                // The fetch waits half a second before asking the server, and the service is
                // disposed once every returned notification has been shown.
                await Task.Delay(500);
                using var service = new NotificationService(TokenServiceHelper.SessionToken);
                foreach (var notification in await service.GetActiveNotifications())
                {
                    ShowNotification(notification);
                }
            });
        }

        public static void CheckForNotificationsIfStale()
        {
            // After CheckForNotificationsOnStartUp has set the flag, the first call here is
            // skipped and clears it, so start-up doesn't trigger two fetches.
            if (didStartUpCheck)
            {
                // On start up always check for notifications
                // This method only causes a check when the app is returning from the background into view
                // Reset the start up check
                didStartUpCheck = false;
                return;
            }

            if (NotificationService.IsStale)
            {
                CheckForNotifications();
            }
        }

        public static void CheckForNotificationsOnStartUp()
        {
            didStartUpCheck = true;
            CheckForNotifications();
        }

        public static void ShowNotification(string? title, string? content)
        {
            // Wraps plain title and body text into a Notification so both entry points share one
            // display path.
            ShowNotification(new Notification
            {
                Title = title,
                Content = content
            });
        }

        public static void ShowNotification(Notification notification)
        {
            // The message is always sent on the main thread, and only while an application exists.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                // Send a message for interested parties to this notification
                if (Microsoft.Maui.Controls.Application.Current != null)
                {
                    WeakReferenceMessenger.Default.Send(notification);
                }
            });
        }
    }
}
