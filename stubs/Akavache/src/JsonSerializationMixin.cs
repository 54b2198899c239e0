// Stand-in for Akavache's JsonSerializationMixin: object reads and writes on a blob cache.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;

namespace Akavache
{
    public static class JsonSerializationMixin
    {
        public static IObservable<Unit> InsertObject<T>(this IBlobCache blobCache, string key, T value, DateTimeOffset? absoluteExpiration = null)
        {
            return AsObjectCache(blobCache).InsertObject(key, value, absoluteExpiration);
        }

        public static IObservable<Unit> InsertObjects<T>(this IBlobCache blobCache, IDictionary<string, T> keyValuePairs, DateTimeOffset? absoluteExpiration = null)
        {
            var cache = AsObjectCache(blobCache);
            return keyValuePairs
                .Select(pair => cache.InsertObject(pair.Key, pair.Value, absoluteExpiration))
                .Merge()
                .LastOrDefaultAsync();
        }

        /// <summary>Fails with KeyNotFoundException when the key is absent or expired.</summary>
        public static IObservable<T> GetObject<T>(this IBlobCache blobCache, string key)
        {
            return AsObjectCache(blobCache).GetObject<T>(key);
        }

        /// <summary>Yields the keys that are present, each with its object; absent and expired keys are left out.</summary>
        public static IObservable<IDictionary<string, T>> GetObjects<T>(this IBlobCache blobCache, IEnumerable<string> keys)
        {
            var cache = AsObjectCache(blobCache);
            return keys.ToObservable()
                .SelectMany(key => cache.GetObject<T>(key)
                    .Select(value => new KeyValuePair<string, T>(key, value))
                    .Catch<KeyValuePair<string, T>, KeyNotFoundException>(_ => Observable.Empty<KeyValuePair<string, T>>()))
                .ToDictionary(pair => pair.Key, pair => pair.Value);
        }

        /// <summary>Every live object that was inserted as a T.</summary>
        public static IObservable<IEnumerable<T>> GetAllObjects<T>(this IBlobCache blobCache)
        {
            return AsObjectCache(blobCache).GetAllObjects<T>();
        }

        static IObjectBlobCache AsObjectCache(IBlobCache blobCache)
        {
            return blobCache as IObjectBlobCache
                ?? throw new NotSupportedException("The blob cache must store objects (IObjectBlobCache).");
        }
    }
}
