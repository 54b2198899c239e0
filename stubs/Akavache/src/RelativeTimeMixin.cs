// Stand-in for Akavache's RelativeTimeMixin: writes with an expiry relative to now.
using System;
using System.Reactive;

namespace Akavache
{
    public static class RelativeTimeMixin
    {
        /// <summary>The object expires once the given time has passed from now.</summary>
        public static IObservable<Unit> InsertObject<T>(this IBlobCache blobCache, string key, T value, TimeSpan expiration)
        {
            return blobCache.InsertObject(key, value, DateTimeOffset.UtcNow.Add(expiration));
        }
    }
}
