// Stand-in for Akavache's BlobCache: the application-wide caches, kept under <dir>/<ApplicationName>/BlobCache.
using System;
using System.IO;
using Akavache.Sqlite3;

namespace Akavache
{
    public static class BlobCache
    {
        /// <summary>
        /// The folder that holds each application's cache folder. Set by the METEOBOT_BLOBCACHE_DIR
        /// environment variable; by default the user's local application data folder.
        /// </summary>
        public const string CacheDirectorySetting = "METEOBOT_BLOBCACHE_DIR";

        static readonly object gate = new object();
        static string applicationName;
        static IBlobCache localMachine;

        public static string ApplicationName
        {
            get => applicationName ?? throw new InvalidOperationException("Make sure to set BlobCache.ApplicationName on startup");
            set => applicationName = value;
        }

        /// <summary>The cache of this machine, created on first use in blobs.db under the application's folder.</summary>
        public static IBlobCache LocalMachine
        {
            get
            {
                lock (gate)
                {
                    return localMachine ??= new SQLitePersistentBlobCache(Path.Combine(GetCacheRoot(), ApplicationName, "BlobCache", "blobs.db"));
                }
            }
            set
            {
                lock (gate)
                {
                    localMachine = value;
                }
            }
        }

        static string GetCacheRoot()
        {
            var root = Environment.GetEnvironmentVariable(CacheDirectorySetting);
            if (string.IsNullOrWhiteSpace(root))
            {
                root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            }
            if (string.IsNullOrWhiteSpace(root))
            {
                root = Path.GetTempPath();
            }
            return root;
        }
    }
}
