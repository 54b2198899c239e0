// Stand-in for Akavache's Registrations (the SQLite bundle's start-up).
namespace Akavache
{
    public static class Registrations
    {
        /// <summary>Names the application, which places its caches in their own folder.</summary>
        public static void Start(string applicationName)
        {
            BlobCache.ApplicationName = applicationName;
        }
    }
}
