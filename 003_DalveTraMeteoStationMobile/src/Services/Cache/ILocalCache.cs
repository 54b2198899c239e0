/*
 * Async key-value cache contract: raw bytes or typed objects by key, optional expiry, and removal
 * of one or all entries plus a flush to storage.
 */
namespace DalveTra.MeteoStation.Mobile.Services.Cache
{
    public interface ILocalCache
    {
        public Task<IEnumerable<string>> GetAllKeys();
        public Task<byte[]> Get(string key);
        public Task<T> GetObject<T>(string key);
        public Task<IDictionary<string, T>> GetObjects<T>(IEnumerable<string> keys);
        public Task<IEnumerable<T>> GetAllObjects<T>();
        public Task SetObject<T>(string key, T item);
        public Task SetObject<T>(string key, T item, TimeSpan expiration);
        /// <summary>
        /// In AkavacheCache, DateTime overloads are absolute expiry times and TimeSpan overloads
        /// are relative to the call.
        /// </summary>
        public Task SetObject<T>(string key, T item, DateTime expiration);
        public Task SetObjects<T>(IDictionary<string, T> keyValuePairs);
        public Task SetObjects<T>(IDictionary<string, T> keyValuePairs, TimeSpan expiration);
        public Task SetObjects<T>(IDictionary<string, T> keyValuePairs, DateTime expiration);
        public Task Invalidate(string key);
        public Task Reset();
        public Task Flush();
    }
}
