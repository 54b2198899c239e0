/*
 * Platform sounds: a plain bell plus pass and fail variants.
 */
namespace DalveTra.MeteoStation.Mobile.Platform
{
    public interface IAudio
    {
        void Bell();
        void BellPass();
        void BellFail();
    }
}
