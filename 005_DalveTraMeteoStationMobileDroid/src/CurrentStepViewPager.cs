/*
 * ViewPager that consumes no touch events, so swiping cannot change steps. Pages move only through
 * MoveBack and MoveNext, which animate and stay within the adapter's range.
 */
using Android.Content;
using Android.Util;
using AndroidX.ViewPager.Widget;

namespace DalveTra.MeteoStation.Mobile.Droid;

public class CurrentStepViewPager : ViewPager
{
    public CurrentStepViewPager(Context context) : base(context) { }
    public CurrentStepViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

    public override bool OnInterceptTouchEvent(Android.Views.MotionEvent ev)
    {
        return false;
    }

    public override bool OnTouchEvent(Android.Views.MotionEvent e)
    {
        return false;
    }

    public void MoveBack()
    {
        if (CurrentItem > 0)
            SetCurrentItem(CurrentItem - 1, true);
    }

    public void MoveNext()
    {
        // This needs an adapter; with three pages, MoveNext on index 2 does nothing.
        if (CurrentItem < Adapter.Count - 1)
            SetCurrentItem(CurrentItem + 1, true);
    }
}
