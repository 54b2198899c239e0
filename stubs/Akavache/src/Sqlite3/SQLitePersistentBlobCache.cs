// Stand-in for Akavache.Sqlite3's SQLitePersistentBlobCache: entries kept in memory and written to one JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Text;
using Newtonsoft.Json;
using Splat;

namespace Akavache.Sqlite3
{
    public class SQLitePersistentBlobCache : IObjectBlobCache
    {
        readonly object gate = new object();
        readonly Dictionary<string, CacheEntry> entries = new Dictionary<string, CacheEntry>();
        bool disposed;

        public SQLitePersistentBlobCache(string databaseFile)
        {
            DatabaseFile = databaseFile;
            Load();
        }

        public string DatabaseFile { get; }

        #region IBlobCache

        public IObservable<Unit> Insert(string key, byte[] data, DateTimeOffset? absoluteExpiration = null)
        {
            return Run(() => Store(key, data, null, absoluteExpiration));
        }

        public IObservable<byte[]> Get(string key)
        {
            return Run(() => Find(key).Value);
        }

        public IObservable<IEnumerable<string>> GetAllKeys()
        {
            return Run(() =>
            {
                lock (gate)
                {
                    RemoveExpired();
                    return (IEnumerable<string>)entries.Keys.ToList();
                }
            });
        }

        public IObservable<Unit> Flush()
        {
            return Run(() =>
            {
                lock (gate)
                {
                    Save();
                }
                return Unit.Default;
            });
        }

        public IObservable<Unit> Invalidate(string key)
        {
            return Run(() =>
            {
                lock (gate)
                {
                    if (entries.Remove(key))
                    {
                        Save();
                    }
                }
                return Unit.Default;
            });
        }

        public IObservable<Unit> InvalidateAll()
        {
            return Run(() =>
            {
                lock (gate)
                {
                    entries.Clear();
                    Save();
                }
                return Unit.Default;
            });
        }

        #endregion

        #region IObjectBlobCache

        public IObservable<Unit> InsertObject<T>(string key, T value, DateTimeOffset? absoluteExpiration = null)
        {
            return Run(() =>
            {
                return Store(key, Serialize(value, typeof(T), GetSerializerSettings()), typeof(T).FullName, absoluteExpiration);
            });
        }

        public IObservable<T> GetObject<T>(string key)
        {
            return Run(() => Deserialize<T>(Find(key).Value));
        }

        public IObservable<IEnumerable<T>> GetAllObjects<T>()
        {
            return Run(() =>
            {
                List<byte[]> values;
                lock (gate)
                {
                    RemoveExpired();
                    values = entries.Values.Where(x => x.TypeName == typeof(T).FullName).Select(x => x.Value).ToList();
                }
                return (IEnumerable<T>)values.Select(Deserialize<T>).ToList();
            });
        }

        #endregion

        public void Dispose()
        {
            lock (gate)
            {
                if (disposed)
                    return;
                Save();
                disposed = true;
            }
        }

        #region Helpers

        /// <summary>Runs the operation now, as the real cache queues it at once, and hands back its outcome.</summary>
        IObservable<TResult> Run<TResult>(Func<TResult> operation)
        {
            try
            {
                if (disposed)
                    throw new ObjectDisposedException(nameof(SQLitePersistentBlobCache));
                return Observable.Return(operation());
            }
            catch (Exception e)
            {
                return Observable.Throw<TResult>(e);
            }
        }

        Unit Store(string key, byte[] data, string typeName, DateTimeOffset? absoluteExpiration)
        {
            if (key is null)
                throw new ArgumentNullException(nameof(key));
            lock (gate)
            {
                entries[key] = new CacheEntry
                {
                    Key = key,
                    TypeName = typeName,
                    Value = data,
                    CreatedAt = DateTimeOffset.UtcNow,
                    Expiration = absoluteExpiration?.ToUniversalTime(),
                };
                // Each insert saves every entry to the file at once, whereas the real cache stores
                // each entry as its own row in a SQLite database.
                Save();
            }
            return Unit.Default;
        }

        CacheEntry Find(string key)
        {
            if (key is null)
                throw new ArgumentNullException(nameof(key));
            lock (gate)
            {
                if (entries.TryGetValue(key, out var entry))
                {
                    if (!IsExpired(entry))
                        return entry;
                    entries.Remove(key);
                    Save();
                }
            }
            throw new KeyNotFoundException($"The given key '{key}' was not present in the cache.");
        }

        static bool IsExpired(CacheEntry entry)
        {
            return entry.Expiration.HasValue && entry.Expiration.Value <= DateTimeOffset.UtcNow;
        }

        void RemoveExpired()
        {
            var expired = entries.Values.Where(IsExpired).Select(x => x.Key).ToList();
            foreach (var key in expired)
            {
                entries.Remove(key);
            }
            if (expired.Count > 0)
            {
                Save();
            }
        }

        /// <summary>Objects are written with the JsonSerializerSettings registered with Splat, as Akavache does.</summary>
        static JsonSerializerSettings GetSerializerSettings()
        {
            return Locator.Current.GetService(typeof(JsonSerializerSettings)) as JsonSerializerSettings
                ?? new JsonSerializerSettings();
        }

        static T Deserialize<T>(byte[] data)
        {
            return Deserialize<T>(data, GetSerializerSettings());
        }

        /// <summary>JsonSerializer.Create leaves out JsonConvert.DefaultSettings, so only the given settings apply.</summary>
        static byte[] Serialize(object value, Type type, JsonSerializerSettings settings)
        {
            using var writer = new StringWriter();
            JsonSerializer.Create(settings).Serialize(writer, value, type);
            return Encoding.UTF8.GetBytes(writer.ToString());
        }

        static T Deserialize<T>(byte[] data, JsonSerializerSettings settings)
        {
            using var reader = new JsonTextReader(new StringReader(Encoding.UTF8.GetString(data)));
            return JsonSerializer.Create(settings).Deserialize<T>(reader);
        }

        void Load()
        {
            if (!File.Exists(DatabaseFile))
                return;
            try
            {
                var stored = Deserialize<List<CacheEntry>>(File.ReadAllBytes(DatabaseFile), new JsonSerializerSettings());
                foreach (var entry in stored ?? new List<CacheEntry>())
                {
                    if (entry?.Key != null && !IsExpired(entry))
                    {
                        entries[entry.Key] = entry;
                    }
                }
            }
            catch (JsonException)
            {
                // A file this cache cannot read is started over, as a cache may be.
                entries.Clear();
            }
        }

        /// <summary>Writes every entry to the file; a temporary file is moved over it, so a broken write keeps the old one.</summary>
        void Save()
        {
            var directory = Path.GetDirectoryName(DatabaseFile);
            if (!string.IsNullOrEmpty(directory))
            {
                Directory.CreateDirectory(directory);
            }
            var temporaryFile = DatabaseFile + ".tmp";
            File.WriteAllBytes(temporaryFile, Serialize(entries.Values.ToList(), null, new JsonSerializerSettings()));
            File.Move(temporaryFile, DatabaseFile, true);
        }

        class CacheEntry
        {
            public string Key { get; set; }
            public string TypeName { get; set; }
            public byte[] Value { get; set; }
            public DateTimeOffset CreatedAt { get; set; }
            public DateTimeOffset? Expiration { get; set; }
        }

        #endregion
    }
}
