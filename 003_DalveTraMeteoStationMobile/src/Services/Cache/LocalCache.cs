/*
 * Static accessor that returns the shared AkavacheCache instance as an ILocalCache.
 */
namespace DalveTra.MeteoStation.Mobile.Services.Cache
{
    public static class LocalCache
    {
        public static ILocalCache GetInstance() => AkavacheCache.Instance;
    }
}
