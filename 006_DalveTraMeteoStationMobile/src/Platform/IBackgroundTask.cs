/*
 * Platform task that callers can start and stop.
 */
namespace DalveTra.MeteoStation.Mobile.Platform
{
    public interface IBackgroundTask
    {
        void Start();
        void Stop();
    }
}
