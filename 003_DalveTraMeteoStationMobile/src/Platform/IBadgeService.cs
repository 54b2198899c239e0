/*
 * Platform service that sets the number shown on the app badge.
 */
namespace DalveTra.MeteoStation.Mobile.Platform
{
    public interface IBadgeService
    {
        void SetNumber(int number);
    }
}
