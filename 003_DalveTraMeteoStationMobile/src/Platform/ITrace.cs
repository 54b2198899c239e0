/*
 * Declares one method that writes a line of trace text.
 */
namespace DalveTra.MeteoStation.Mobile.Platform
{
    public interface ITrace
    {
        void WriteLine(string message);
    }
}
