/*
 * Pager adapter for a three-step widget setup: device selection, sensor selection and style. Each
 * step's fragment comes from a factory delegate that the caller must assign before the pager asks
 * for that page.
 */
using AndroidX.Fragment.App;
using System;

namespace DalveTra.MeteoStation.Mobile.Droid;

public class CurrentStepPagerAdapter : FragmentStatePagerAdapter
{
    public const int DeviceSelectionIndex = 0;
    public const int SensorSelectionIndex = 1;
    public const int StyleIndex = 2;

    public Func<Fragment> DeviceSelectionFactory { get; set; }
    public Func<Fragment> SensorSelectionFactory { get; set; }
    public Func<Fragment> StyleFactory { get; set; }

    public CurrentStepPagerAdapter(FragmentManager fm) : base(fm) { }

    public override int Count => 3;

    /// <summary>
    /// Any position other than 0 or 1 falls through to the style step.
    /// </summary>
    public override Fragment GetItem(int position)
    {
        return position switch
        {
            DeviceSelectionIndex => DeviceSelectionFactory(),
            SensorSelectionIndex => SensorSelectionFactory(),
            _ => StyleFactory(),
        };
    }
}
