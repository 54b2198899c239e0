/*
 * Implements a cache-first read policy over a key-value object cache whose keys are a type name
 * plus an item ID. GetWithPolicyAsync reads the cache and returns the entry when it is younger
 * than the URL's expiration. Otherwise, with internet access, it asks the service and writes the
 * answer back. If that fails it falls back to the stale cache, and then to an empty result flagged
 * as expired. A list fetch replaces every cached entry of that type and invalidates keys that are
 * no longer returned, while a single-item fetch writes only under its id.
 */
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Web.Models.Nitro;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Maui.Networking;

namespace DalveTra.MeteoStation.Mobile.Services
{
    internal class BaseCacheService : BaseService
    {
        public BaseCacheService(string token) : base(token) { }



        #region Generic cache helpers

        /// <summary>
        /// Every entry of one type shares this type-name-and-colon prefix, which is how
        /// OverWriteCacheAsync finds all of them.
        /// </summary>
        private static string GetCacheKeyPrefix<T>()
        {
            return typeof(T).Name + ":";
        }

        private static string GetCacheKey<T>(string id)
        {
            return $"{GetCacheKeyPrefix<T>()}{id}";
        }

        /// <summary>
        /// Only ProbeLocation and NitrogenRecommendationRequest supply an ID; for any other type,
        /// or a request whose ID is null, id stays null and the key is the bare prefix, e.g.
        /// "ProbeLocation:".
        /// </summary>
        private static string GetCacheKey<T>(T item)
        {
            string id = null;

            if (typeof(T) == typeof(ProbeLocation))
            {
                var model = item as ProbeLocation;
                id = model.ID.ToString();
            }

            if (typeof(T) == typeof(NitrogenRecommendationRequest))
            {
                var model = item as NitrogenRecommendationRequest;
                id = model.ID?.ToString();
            }

            return GetCacheKey<T>(id);
        }

        /// <summary>
        /// ToDictionary throws when two items map to the same key, for example two items with equal
        /// IDs.
        /// </summary>
        private static IDictionary<string, CacheModel<T>> GetCachePairs<T>(IEnumerable<CacheModel<T>> items)
        {
            return items.ToDictionary(
                x => GetCacheKey(x.Data),
                x => x
            );
        }

        /// <summary>
        /// With an id this returns a one-element array read from that key; without one it returns
        /// every stored CacheModel of the type, or null when there are none. Any exception is
        /// swallowed and also yields null.
        /// </summary>
        protected async Task<IEnumerable<CacheModel<T>>> ReadCacheAsync<T>(string id = null)
        {
            IEnumerable<CacheModel<T>> result = null;

            try
            {
                if (!string.IsNullOrWhiteSpace(id))
                {
                    var key = GetCacheKey<T>(id);

                    result = new[] { await cache.GetObject<CacheModel<T>>(key) };
                }
                else
                {
                    IEnumerable<CacheModel<T>> items = (await cache.GetAllObjects<CacheModel<T>>())?.ToArray();

                    items = items ?? System.Linq.Enumerable.Empty<CacheModel<T>>();

                    if (items.Any())
                    {
                        var keys = (await cache.GetAllKeys()).ToArray();

                        result = items;
                    }
                }
            }
            catch
            { }

            return result;
        }

        protected async Task<StatusModel<IEnumerable<T>>> ReadCacheOrDefaultAsync<T>(string id = null)
        {
            var result = await this.ReadCacheAsync<T>(id);

            return result.FromCacheCollection();
        }

        protected async Task<StatusModel<IEnumerable<T>>> GetWithPolicyAsync<T>(string url, string id = null, bool skipCache = false)
        {
            var cacheResult = await this.ReadCacheOrDefaultAsync<T>(id);

            if (!skipCache && cacheResult.Success && cacheResult.IsCached)
            {
                var expiration = GetExpiration(url);

                // Fresh means stamped later than now minus the expiration; e.g. with a 10-minute
                // expiration, an entry written 4 minutes ago is returned without contacting the
                // service.
                if (cacheResult.TimeStamp > DateTimeOffset.UtcNow.Add(-expiration))
                {
                    return cacheResult;
                }

                // The stale result is kept so it can still be returned if the service cannot be
                // reached.
                cacheResult.IsExpired = true;
            }

            // The service is only tried with internet access; a failed call falls through to the
            // cached result.
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                var serviceResult = await this.GetAsyncFromService<T>(url, id);
                if (serviceResult.Success)
                {
                    return serviceResult;
                }
            }

            if (cacheResult.Success && cacheResult.IsCached)
            {
                return cacheResult;
            }
            else
            {
                var emptyResult = StatusModel<IEnumerable<T>>.FromNow();
                emptyResult.IsExpired = true;
                return emptyResult;
            }
        }

        private async Task<StatusModel<IEnumerable<T>>> GetAsyncFromService<T>(string url, string id)
        {
            // An empty id means a list request, whose success rewrites the whole type's cache;
            // otherwise one item is fetched, stored under the given id and wrapped as a
            // collection.
            if (string.IsNullOrWhiteSpace(id))
            {
                var serviceResult = await this.GetAsyncFromService<IEnumerable<T>>(url, persistResult: true);
                if (serviceResult.Success)
                {
                    await this.OverWriteCacheAsync(serviceResult);
                }

                return serviceResult;
            }
            else
            {
                var serviceResult = await this.GetAsyncFromService<T>(url, persistResult: true);
                if (serviceResult.Success)
                {
                    // Null data is not cached, so the previous entry under this id stays in place.
                    if (serviceResult.Data != null)
                    {
                        await this.WriteCacheAsync(serviceResult, id);
                    }
                }

                return serviceResult.ToCollection();
            }
        }

        protected async Task<CacheModel<T>> WriteCacheAsync<T>(T model)
        {
            var key = GetCacheKey(model);
            return await this.WriteCacheAsync(model, key);
        }

        protected async Task<CacheModel<T>> WriteCacheAsync<T>(T model, string key)
        {
            // The UTC timestamp set here is what GetWithPolicyAsync later compares with the
            // expiration.
            var cacheItem = new CacheModel<T>(model, DateTimeOffset.UtcNow);
            await cache.SetObject<CacheModel<T>>(key, cacheItem);
            return cacheItem;
        }

        private async Task<CacheModel<T>> WriteCacheAsync<T>(StatusModel<T> model, string id)
        {
            var key = GetCacheKey<T>(id);
            var cacheItem = model.ToCache();
            await cache.SetObject<CacheModel<T>>(key, cacheItem);
            return cacheItem;
        }

        /// <summary>
        /// E.g. the cache holds "ProbeLocation:1" and "ProbeLocation:2" and the service now returns
        /// only item 1; after saving, "ProbeLocation:2" is invalidated.
        /// </summary>
        private async Task OverWriteCacheAsync<T>(StatusModel<IEnumerable<T>> model)
        {
            var savedKeys = await this.WriteCacheAsync(model);

            var keyPrefix = BaseCacheService.GetCacheKeyPrefix<T>();

            var existingKeys = (await cache.GetAllKeys())
                .Where(x => x.StartsWith(keyPrefix))
                .ToArray();

            var invalidKeys = existingKeys.Except(savedKeys);

            foreach (var key in invalidKeys)
            {
                Trace.WriteLine($"Invalidating: {key}");
                await cache.Invalidate(key);
            }
        }

        private async Task<IEnumerable<string>> WriteCacheAsync<T>(StatusModel<IEnumerable<T>> model)
        {
            var savedItems = model.ToCache();

            var kvpairs = GetCachePairs(savedItems);

            await cache.SetObjects(kvpairs);

            // The returned keys are the ones OverWriteCacheAsync keeps.
            return kvpairs.Keys;
        }

        protected async Task InvalidateAsync<T>(T item)
        {
            // The key is built from the item exactly as on write, so only the two types with IDs
            // address a single entry.
            var key = GetCacheKey(item);

            await cache.Invalidate(key);
        }

        #endregion
    }
}
