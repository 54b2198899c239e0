/*
 * Writes one line of diagnostic text to a platform trace output.
 */
namespace DalveTra.MeteoStation.Mobile.Platform
{
    public interface ITrace
    {
        void WriteLine(string message);
    }
}
