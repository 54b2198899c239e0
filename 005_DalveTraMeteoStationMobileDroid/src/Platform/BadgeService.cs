/*
 * Android's IBadgeService: SetNumber ignores its argument, so badge numbers have no effect here.
 */
using Android.App;
using Android.Content;

using AndroidX.Core.App;

using DalveTra.MeteoStation.Mobile.Platform;

namespace DalveTra.MeteoStation.Mobile.Droid.Platform
{
    public class BadgeService : IBadgeService
    {
        public void SetNumber(int number) {}
    }
}
