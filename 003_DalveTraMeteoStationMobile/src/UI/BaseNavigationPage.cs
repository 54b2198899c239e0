/*
 * NavigationPage subclass with an empty constructor and one passing the root page to the base.
 */
using DalveTra.MeteoStation.Mobile.Resources;

namespace DalveTra.MeteoStation.Mobile.UI;

public class BaseNavigationPage : NavigationPage
{
    public BaseNavigationPage()
    {

    }

    public BaseNavigationPage(Page page) : base(page)
    {
    }
}
