// Stand-in for Akavache.Sqlite3's SqlRawPersistentBlobCache: the same cache opened on a given blobs.db file.
namespace Akavache.Sqlite3
{
    public class SqlRawPersistentBlobCache : SQLitePersistentBlobCache
    {
        public SqlRawPersistentBlobCache(string databaseFile)
            : base(databaseFile)
        {
        }
    }
}
