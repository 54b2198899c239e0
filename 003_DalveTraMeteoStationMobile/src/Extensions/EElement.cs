/*
 * Walks up the Parent chain from an element, the element itself included, and returns the first
 * Page or TView found, or null once the chain ends.
 */
using Microsoft.Maui.Controls;

namespace DalveTra.MeteoStation.Mobile.Extensions;

public static class EElement
{
    public static Page? GetPage(this Element element)
    {
        if(element is null)
        {
            return null;
        }
        if(element is Page page)
        {
            return page;
        }
        return GetPage(element.Parent);
    }

    public static TView GetParent<TView>(this Element element) where TView : class
    {
        if (element is null)
        {
            return null;
        }
        if (element is TView view)
        {
            return view;
        }
        return GetParent<TView>(element.Parent);
    }
}
