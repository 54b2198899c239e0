/*
 * Forwards messages to System.Diagnostics.Trace and thus to its configured listeners.
 */
using DalveTra.MeteoStation.Mobile.Platform;

namespace DalveTra.MeteoStation.Mobile.Droid.Platform
{
    public class Trace : ITrace
    {
        public void WriteLine(string message)
        {
            System.Diagnostics.Trace.WriteLine(message);
        }
    }
}
