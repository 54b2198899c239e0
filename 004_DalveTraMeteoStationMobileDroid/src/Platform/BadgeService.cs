/*
 * Android badge service whose SetNumber has no effect.
 */
using DalveTra.MeteoStation.Mobile.Platform;

namespace DalveTra.MeteoStation.Mobile.Droid.Platform
{
    public class BadgeService : IBadgeService
    {
        public void SetNumber(int number)
        {
        }
    }
}
