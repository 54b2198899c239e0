/*
 * Wraps an Akavache blob cache behind ILocalCache, turning each observable cache operation into an
 * awaited Task. The static constructor runs once. It builds JSON serializer settings, registers
 * them with Splat, picks the backing store through Register, and then creates the single Instance.
 * Register opens an existing SQLite database file under the platform cache path if one is there;
 * otherwise it starts Akavache under the "meteobot" name and uses LocalMachine. LocalCache is
 * static and is set before Instance exists, so every call through Instance shares one store.
 */
using Akavache;
using Akavache.Sqlite3;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Platform;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using ILocalStorage = DalveTra.MeteoStation.Mobile.Platform.ILocalStorage;

namespace DalveTra.MeteoStation.Mobile.Services.Cache
{
    public class AkavacheCache : ILocalCache
    {
        #region Fields
        /// <summary>
        /// The shared backing store, assigned only in Register, which the static constructor runs
        /// before Instance is created.
        /// </summary>
        static IBlobCache LocalCache;
        internal static JsonSerializerSettings CachedJsonSerializerSettings;
        #endregion

        #region Singleton Implementation

        static AkavacheCache()
        {
            // Dates stay DateTimeOffset and are written as ISO 8601 with their zone kind kept, and
            // serializer errors go to StatusModel.Error.
            CachedJsonSerializerSettings = new JsonSerializerSettings ()
            {
                ContractResolver = new CustomContractResolver (),
                DateParseHandling = DateParseHandling.DateTimeOffset, //stop changing to datetime.
                DateFormatHandling = DateFormatHandling.IsoDateFormat, //save datetime as iso8601
                DateTimeZoneHandling = DateTimeZoneHandling.RoundtripKind, //save all dates to iso with timezone.
                Error = StatusModel.Error,
            };

            
            // Akavache resolves JsonSerializerSettings from Splat's locator, so its object
            // serialization uses these settings rather than its defaults.
            Splat.Locator.CurrentMutable.Register(() => CachedJsonSerializerSettings, typeof(Newtonsoft.Json.JsonSerializerSettings));

            //Register defines what cache will be used.
            Register();

            // Created last, so reaching Instance means the static constructor has finished and
            // LocalCache is set.
            Instance = new AkavacheCache();
        }

        internal static ILocalCache Instance { get; }

        #endregion

        #region Methods

        public async Task<IEnumerable<string>> GetAllKeys()
        {
            // Awaits the observable directly, without ToTask or ConfigureAwait(false), so the
            // continuation resumes on the caller's captured context.
            return await LocalCache.GetAllKeys();
        }
        public async Task<byte[]> Get(string key)
        {
            return await LocalCache.Get(key).ToTask().ConfigureAwait(false);
        }

        public async Task<T> GetObject<T>(string key)
        {
            return await LocalCache.GetObject<T>(key).ToTask().ConfigureAwait(false);
        }
        public async Task<IDictionary<string, T>> GetObjects<T>(IEnumerable<string> keys)
        {
            return await LocalCache.GetObjects<T>(keys).ToTask().ConfigureAwait(false);
        }
        public async Task<IEnumerable<T>> GetAllObjects<T>()
        {
            return await LocalCache.GetAllObjects<T>().ToTask().ConfigureAwait(false);
        }

        public async Task SetObject<T>(string key, T item)
        {
            await LocalCache.InsertObject(key, item).ToTask().ConfigureAwait(false);
        }
        /// <summary>
        /// The TimeSpan is an expiry relative to the moment of insertion.
        /// </summary>
        public async Task SetObject<T>(string key, T item, TimeSpan expiration)
        {
            await LocalCache.InsertObject(key, item, expiration).ToTask().ConfigureAwait(false);
        }
        public async Task SetObject<T>(string key, T item, DateTime expiration)
        {
            // Local or Unspecified times are converted to UTC and then pinned to a zero offset;
            // for example, 14:00 local at UTC+2 becomes 12:00+00:00.
            await LocalCache.InsertObject(key, item, new DateTimeOffset(expiration.ToUniversalTime(), TimeSpan.Zero)).ToTask().ConfigureAwait(false);
        }

        public async Task SetObjects<T>(IDictionary<string, T> keyValuePairs)
        {
            await LocalCache.InsertObjects(keyValuePairs).ToTask().ConfigureAwait(false);
        }
        public async Task SetObjects<T>(IDictionary<string, T> keyValuePairs, TimeSpan expiration)
        {
            // The absolute expiry is fixed at call time: a one-hour span becomes UtcNow plus one
            // hour for every pair in the batch.
            await LocalCache.InsertObjects(keyValuePairs, DateTimeOffset.UtcNow.Add(expiration)).ToTask().ConfigureAwait(false);
        }
        public async Task SetObjects<T>(IDictionary<string, T> keyValuePairs, DateTime expiration)
        {
            await LocalCache.InsertObjects(keyValuePairs, new DateTimeOffset(expiration.ToUniversalTime(), TimeSpan.Zero)).ToTask().ConfigureAwait(false);
        }

        public async Task Invalidate(string key)
        {
            await LocalCache.Invalidate(key).ToTask().ConfigureAwait(false);
        }

        public async Task Reset()
        {
            // Removes every entry, not only expired ones.
            await LocalCache.InvalidateAll().ToTask().ConfigureAwait(false);
        }

        public async Task Flush()
        {
            // Forces pending writes to be persisted before the task completes.
            await LocalCache.Flush().ToTask().ConfigureAwait(false);
        }
        #endregion

        #region Helper Methods

        static void Register()
        {
            // A platform ILocalStorage must be registered with DependencyService before this class
            // is first touched.
            var localStorage = DependencyService.Get<ILocalStorage>();

            // The path is <cache path>/meteobot/BlobCache/blobs.db.
            var rootCacheDir = Path.Combine(localStorage.GetCachePath(), "meteobot", "BlobCache", "blobs.db");
            
            // When the database file already exists, it is opened directly and Registrations.Start
            // is skipped.
            if (localStorage.PathExists(rootCacheDir))
            {
                LocalCache = new SqlRawPersistentBlobCache(rootCacheDir);
                return;
            }
            
            // With no file yet, Akavache is initialised under the application name and its
            // LocalMachine cache is used.
            Registrations.Start("meteobot");
            LocalCache = Akavache.BlobCache.LocalMachine;
        }

        #endregion

        #region JSON Contract Resolver
        /// <summary>
        /// Attaches an IsoDateTimeConverter to DateTime and DateTimeOffset contracts, nullable
        /// forms included, so dates serialize as ISO 8601 text.
        /// </summary>
        class CustomContractResolver : DefaultContractResolver
        {
            public CustomContractResolver ()
                : base()
            { }

            public override JsonContract ResolveContract(Type type)
            {
                JsonContract jsonContract = base.ResolveContract(type);
                if (type == typeof(DateTime) || type == typeof(DateTime?))
                {
                    jsonContract.Converter = new IsoDateTimeConverter();
                }
                else if (type == typeof(DateTimeOffset) || type == typeof(DateTimeOffset?))
                {
                    jsonContract.Converter = new IsoDateTimeConverter();
                }
                return jsonContract;
            }
        }
        #endregion
    }
}
