/*
 * Scrolls a ScrollView so that a child of the given layout sits centered along the chosen
 * orientation, clamped to the content bounds. Nothing happens unless the content is larger than
 * the view.
 */
using Microsoft.Maui.Controls;
using DalveTra.MeteoStation.Mobile.UI;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace DalveTra.MeteoStation.Mobile.Extensions;

public static class EScrollView
{
    public static async Task ScrollTo(this ScrollView scroll, Layout layout, StackOrientation orientation, VisualElement element)
    {
        bool isHorizontal = orientation == StackOrientation.Horizontal;

        double scrollSize = isHorizontal ? scroll.ContentSize.Width : scroll.ContentSize.Height;
        double viewSize = isHorizontal ? scroll.Width : scroll.Height;
        double elementSize = isHorizontal ? element.Width : element.Height;
        if (scrollSize > viewSize)
        {
            // Children before the element count toward its offset; a FormattedTabButton whose
            // Button is the element also ends the walk.
            var positions = layout.TakeWhile(e => e != element && !((e as FormattedTabButton)?.Button == element));

            double positionTo = (isHorizontal ? 
                positions.Select(e => (e as VisualElement).Width).DefaultIfEmpty(0).Sum() :
                positions.Select(e => (e as VisualElement).Height).DefaultIfEmpty(0).Sum()) + 
                positions.Count();

            // Example: with content 1000, view 300, and three 100-wide children before an 80-wide
            // element, the offset is 300 plus 3, or 303. Subtracting (300 - 80) / 2 = 110 gives x
            // = 193. The result is then clamped to 0 and to content minus view.
            double centerBalance = (viewSize - elementSize) / 2;
            double centeredPositionTo = positionTo - centerBalance;
            if (centeredPositionTo < 0)
            {
                centeredPositionTo = 0;
            }
            if(scrollSize - centeredPositionTo < viewSize)
            {
                centeredPositionTo = scrollSize - viewSize;
            }

            double x = isHorizontal ? centeredPositionTo : 0;
            double y = isHorizontal ? 0 : centeredPositionTo;

            await scroll.ScrollToAsync(x, y, true);
        }
    }
}
