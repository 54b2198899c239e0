/*
 * Asynchronous cache contract keyed by string. It reads raw bytes or typed objects one, several or
 * all at a time, and writes with an optional expiration. It also invalidates a single key, resets
 * everything and flushes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DalveTra.MeteoStation.Mobile.Services.Cache
{
    public interface ILocalCache
    {
        Task<IEnumerable<string>> GetAllKeys();
        Task<Byte[]> Get(String key);
        Task<T> GetObject<T>(String key);
        Task<IDictionary<String, T>> GetObjects<T>(IEnumerable<String> keys);
        Task<IEnumerable<T>> GetAllObjects<T>();
        Task SetObject<T>(String key, T item);
        Task SetObject<T>(String key, T item, TimeSpan expiration);
        Task SetObjects<T>(IDictionary<String, T> keyValuePairs);
        Task SetObjects<T>(IDictionary<String, T> keyValuePairs, TimeSpan expiration);
        Task Invalidate(String key);
        Task Reset();
        Task Flush();
    }
}
