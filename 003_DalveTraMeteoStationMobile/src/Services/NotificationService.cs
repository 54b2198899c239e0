/*
 * Fetches active notifications from the server and hides those whose IDs are stored in the local
 * cache as already read. The last successful fetch time is static, so IsStale gives the same
 * answer for every instance. A success starts an 18-hour window and a failure clears it.
 * MarkAsRead appends IDs to the cached list that GetActiveNotifications filters against.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.Services;

internal class NotificationService : BaseService
{
    /// <summary>
    /// Last time notifications were refreshed
    /// </summary>
    private static DateTime? lastRefresh;

    private static readonly TimeSpan refreshExpiry = TimeSpan.FromHours(18);

    public NotificationService(string token) : base(token) { }

    /// <summary>
    /// Returns <c>true</c> if we are due a notification refresh
    /// </summary>
    public static bool IsStale
    {
        get
        {
            // No recorded refresh, or one that is later than now, always counts as stale.
            // Otherwise the result is stale only past 18 hours: a refresh 10 hours ago gives
            // false, and one 19 hours ago gives true.
            if (lastRefresh != null && DateTime.UtcNow >= lastRefresh)
            {
                TimeSpan? sinceLastRefresh = (DateTime.UtcNow - lastRefresh);
                return sinceLastRefresh > refreshExpiry;
            }

            return true;
        }
    }

    public async Task<IEnumerable<Notification>> GetActiveNotifications()
    {
        List<int> oldNotifications = new();
        try
        {
            // A cache read that throws is ignored and a missing entry comes back null; both leave
            // the read-ID list empty, so nothing is filtered out.
            oldNotifications = await cache.GetObject<List<int>>(NotificationUtils.NOTIFICATIONS_KEY);
        }
        catch (Exception ex)
        {
            var message = ex.Message;
        }
        if (oldNotifications == null)
        {
            oldNotifications = new();
        }

        var serviceResult = await GetAsync<ObservableCollection<Notification>>(Urls.Notification_Index, true);

        if (serviceResult.Success)
        {
            UpdateExpiry();
        }
        else
        {
            // Clearing the time makes IsStale true, so the next resume fetches again.
            ResetExpiry();
        }

        if (serviceResult.Data != null)
        {
            // Only server notifications whose ID is not in the read list are returned.
            return serviceResult.Data.ToList()
                                   .Where(x => !oldNotifications.Contains(x.ID))
                                   .ToList();
        }

        return Enumerable.Empty<Notification>();
    }

    private static void UpdateExpiry()
    {
        lastRefresh = DateTime.UtcNow;
    }

    private static void ResetExpiry()
    {
        lastRefresh = null;
    }

    public async Task<bool> MarkAsRead(IEnumerable<Notification> notifications)
    {
        bool result = true;
        List<int> oldNotifications = new();
        try
        {
            oldNotifications = await cache.GetObject<List<int>>(NotificationUtils.NOTIFICATIONS_KEY);
        }
        catch (Exception)
        {
            // When the read throws, the list stays empty, so the write below replaces the stored
            // list with only these IDs and false is returned.
            result = false;
        }

        if (oldNotifications == null)
        {
            oldNotifications = new();
        }

        // IDs are appended without checking for duplicates, so marking the same notification twice
        // stores its ID twice.
        oldNotifications.AddRange(notifications.Select(x => x.ID));
        await cache.SetObject(NotificationUtils.NOTIFICATIONS_KEY, oldNotifications);

        return result;
    }
}
