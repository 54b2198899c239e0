/*
 * A NavigationPage subclass that only passes both constructors through to the base class.
 */
using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.UI
{
    public class BaseNavigationPage : NavigationPage
    {
        public BaseNavigationPage() : base() { }

        public BaseNavigationPage(Page page) : base(page) { }

    }
}
