/*
 * Implements ILocalCache on top of Akavache's LocalMachine blob cache, turning each observable
 * operation into an awaitable task. The static constructor runs once, before Instance is first
 * read. It starts Akavache under the application name, registers the shared JSON serializer
 * settings with the Splat locator, and only then creates the single instance. Every method works
 * on the same LocalMachine store, so keys written through one method are visible to the others.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Akavache;
using Newtonsoft.Json;
using DalveTra.MeteoStation.Mobile.Models;
using Splat;

namespace DalveTra.MeteoStation.Mobile.Services.Cache
{
    /// <summary>
    /// Akavache wrapper. Should be used as singleton.
    /// </summary>
    public class AkavacheCache : ILocalCache
    {
        static AkavacheCache()
        {
            Register();
            // Whenever JsonSerializerSettings is resolved from the locator, this factory returns
            // StatusModel.CachedJsonSerializerSettings. It is registered before the instance
            // exists, so no cache call can run before it.
            Locator.CurrentMutable.Register(()=> StatusModel.CachedJsonSerializerSettings, typeof(JsonSerializerSettings));
            Instance = new AkavacheCache();
        }

        internal static ILocalCache Instance { get; }

        public async Task<IEnumerable<string>> GetAllKeys()
        {
            return await BlobCache.LocalMachine.GetAllKeys();
        }

        public async Task<byte[]> Get(string key)
        {
            var blob = BlobCache.LocalMachine.Get(key);
            // ConfigureAwait(false) lets the continuation run without returning to the caller's
            // synchronization context. Every method below uses the same pattern.
            return await blob.ToTask().ConfigureAwait(false);
        }

        public async Task<T> GetObject<T>(string key)
        {
            var blob = BlobCache.LocalMachine.GetObject<T>(key);
            return await blob.ToTask().ConfigureAwait(false);
        }

        public async Task<IDictionary<string, T>> GetObjects<T>(IEnumerable<string> keys)
        {
            var blobs = BlobCache.LocalMachine.GetObjects<T>(keys);
            return await blobs.ToTask().ConfigureAwait(false);
        }

        public async Task<IEnumerable<T>> GetAllObjects<T>()
        {
            var objectModels = BlobCache.LocalMachine.GetAllObjects<T>();
            return await objectModels.ToTask().ConfigureAwait(false);
        }

        public async Task SetObject<T>(string key, T item)
        {            
            await BlobCache.LocalMachine
                .InsertObject(key, item)
                .ToTask()
                .ConfigureAwait(false);            
        }

        public async Task SetObject<T>(string key, T item, TimeSpan expiration)
        {
            await BlobCache.LocalMachine
                .InsertObject(key, item, expiration)
                .ToTask()
                .ConfigureAwait(false);
        }

        public async Task SetObjects<T>(IDictionary<string, T> keyValuePairs)
        {
            await BlobCache.LocalMachine
                .InsertObjects(keyValuePairs)
                .ToTask()
                .ConfigureAwait(false);
        }

        public async Task SetObjects<T>(IDictionary<string, T> keyValuePairs, TimeSpan expiration)
        {
            // The relative expiration becomes an absolute UTC time. For example, a one-hour
            // TimeSpan passed at 12:00 UTC makes the entries expire at 13:00 UTC.
            await BlobCache.LocalMachine
                .InsertObjects(keyValuePairs, DateTimeOffset.UtcNow.Add(expiration))
                .ToTask()
                .ConfigureAwait(false);
        }

        public async Task Invalidate(string key)
        {
            await BlobCache.LocalMachine
                .Invalidate(key)
                .ToTask()
                .ConfigureAwait(false);
        }

        public async Task Reset()
        {
            // InvalidateAll clears every key in the store, including entries written by other
            // services, such as the saved user preferences.
            await BlobCache.LocalMachine
                .InvalidateAll()
                .ToTask()
                .ConfigureAwait(false);
        }

        public async Task Flush()
        {
            // Flush waits for pending writes to be persisted.
            await BlobCache.LocalMachine
                .Flush()
                .ToTask()
                .ConfigureAwait(false);
        }

        private static void Register()
        {
            Registrations.Start(App.AppName);
        }
    }
}
