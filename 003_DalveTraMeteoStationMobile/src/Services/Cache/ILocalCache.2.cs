/*
 * Declares an async key-value cache with string keys. Values can be read as raw bytes or as typed
 * objects, singly, by a list of keys, or all at once. They can be written with no expiration
 * argument, with a relative TimeSpan, or with an absolute DateTime, one at a time or as a
 * dictionary batch.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DalveTra.MeteoStation.Mobile.Services.Cache
{
    public interface ILocalCache
    {
        Task<IEnumerable<string>> GetAllKeys();

        Task<byte[]> Get(string key);

        Task<T> GetObject<T>(string key);
        Task<IDictionary<string, T>> GetObjects<T>(IEnumerable<string> keys);
        Task<IEnumerable<T>> GetAllObjects<T>();

        Task SetObject<T>(string key, T item);
        Task SetObject<T>(string key, T item, System.TimeSpan expiration);
        Task SetObject<T>(string key, T item, System.DateTime expiration);

        Task SetObjects<T>(IDictionary<string, T> keyValuePairs);
        Task SetObjects<T>(IDictionary<string, T> keyValuePairs, System.TimeSpan expiration);
        Task SetObjects<T>(IDictionary<string, T> keyValuePairs, System.DateTime expiration);

        Task Invalidate(string key);

        Task Reset();

        Task Flush();
    }
}
