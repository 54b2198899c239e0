/*
 * Hands out the shared AkavacheCache instance as the ILocalCache implementation.
 */
namespace DalveTra.MeteoStation.Mobile.Services.Cache
{
    public static class LocalCache
    {
        public static ILocalCache GetInstance()
        {
            return AkavacheCache.Instance;
        }
    }
}
