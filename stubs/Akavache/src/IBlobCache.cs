// Stand-in for Akavache's IBlobCache: a key/value store of byte arrays with optional expiry.
using System;
using System.Collections.Generic;
using System.Reactive;

namespace Akavache
{
    public interface IBlobCache : IDisposable
    {
        IObservable<Unit> Insert(string key, byte[] data, DateTimeOffset? absoluteExpiration = null);

        /// <summary>Yields the stored bytes, or fails with KeyNotFoundException when the key is absent or expired.</summary>
        IObservable<byte[]> Get(string key);

        IObservable<IEnumerable<string>> GetAllKeys();

        IObservable<Unit> Flush();

        IObservable<Unit> Invalidate(string key);

        IObservable<Unit> InvalidateAll();
    }

    /// <summary>A blob cache that stores objects with their type, as Akavache's SQLite cache does.</summary>
    public interface IObjectBlobCache : IBlobCache
    {
        IObservable<Unit> InsertObject<T>(string key, T value, DateTimeOffset? absoluteExpiration = null);

        IObservable<T> GetObject<T>(string key);

        IObservable<IEnumerable<T>> GetAllObjects<T>();
    }
}
