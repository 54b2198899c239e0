/*
 * Firebase Analytics wrapper: initialize it, then log named events with string parameters, app
 * opens or a test event.
 */
using System.Collections.Generic;

namespace DalveTra.MeteoStation.Mobile.Platform
{
    public interface IFirebaseAnalyticsService
    {
        void Initialize();
        void LogEvent(string name, Dictionary<string, string> parameters);
        void LogAppOpen();
        void LogTestEvent();
    }
}
