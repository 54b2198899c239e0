/*
 * Records which messages the user has attended as boolean entries in the local cache. Keys are
 * "attmsg-" plus the message key, so "welcome" is stored as "attmsg-welcome". Entries can be
 * permanent, or expire after a time span or at a given moment.
 */
using DalveTra.MeteoStation.Mobile.Services.Cache;

namespace DalveTra.MeteoStation.Mobile.Services;
internal class MessageAttendanceService
{
    const string prefix = "attmsg-";

    ILocalCache cache;
    /// <summary>
    /// Fetches the local cache instance on first use rather than in the constructor.
    /// </summary>
    private ILocalCache Cache
    {
        get
        {
            if (cache == null)
            {
                cache = LocalCache.GetInstance();
            }

            return cache;
        }
    }

    public MessageAttendanceService()
    {
    }

    public async Task<bool> IsAttended(string key)
    {
        if (!string.IsNullOrWhiteSpace(key))
        {
            try
            {
                return await Cache.GetObject<bool>(prefix + key);
            }
            catch (KeyNotFoundException)
            {
                // Nothing to do with it. Just return false value
            }
        }

        // Null, empty or whitespace keys, and keys never set, count as not attended.
        return false;
    }

    public async Task<string[]> FilterUnattended(params string[] keys)
    {
        List<string> unattended = new List<string>();

        // Checks the keys one after another, keeping their order and any duplicates among the
        // unattended.
        foreach (var key in keys)
        {
            if (!await IsAttended(key))
            {
                unattended.Add(key);
            }
        }

        return unattended.ToArray();
    }

    public async Task Set(string key, bool attended = true)
    {
        if (attended)
        {
            await Cache.SetObject(prefix + key, attended);
        }
        else
        {
            // Clearing removes the entry instead of storing false, and IsAttended then gives
            // false.
            await Cache.Invalidate(prefix + key);
        }
    }

    public async Task Set(string key, TimeSpan timeToLive)
    {
        await Cache.SetObject(prefix + key, true, timeToLive);
    }

    public async Task Set(string key, DateTime expiration)
    {
        await Cache.SetObject(prefix + key, true, expiration);
    }
}
