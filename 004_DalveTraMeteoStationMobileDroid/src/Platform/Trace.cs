/*
 * Sends messages to System.Diagnostics.Trace.
 */
namespace DalveTra.MeteoStation.Mobile.Droid.Platform
{
    public class Trace : DalveTra.MeteoStation.Mobile.Platform.ITrace
    {
        public void WriteLine(string message)
        {
            System.Diagnostics.Trace.WriteLine(message);
        }
    }
}
