/*
 * Key-value text storage offering load, blocking and non-awaitable saves, clearing of one or all
 * keys, path checks and cache listing.
 */
namespace DalveTra.MeteoStation.Mobile.Platform
{
    public interface ILocalStorage
    {
        string[] Keys();
        string Load(string key);
        bool Save(string key, string data);
        void SaveAsync(string key, string data);
        void Clear();
        void Clear(string key);
        bool PathExists(string path);
        string GetCachePath();
        string[] EnumerateCache();
    }
}
