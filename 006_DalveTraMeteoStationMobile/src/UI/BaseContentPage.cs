/*
 * A base page that hides the navigation bar and sets padding to suit each platform.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace DalveTra.MeteoStation.Mobile.UI 
{
	public class BaseContentPage : ContentPage 
	{
		public BaseContentPage()
		{
            NavigationPage.SetHasNavigationBar(this, false);

            if (Device.RuntimePlatform == Device.iOS)
            {
                // Devices with a safe area let the platform inset the content. Other iOS devices
                // get a fixed 20-unit top padding instead.
                if (App.DeviceSupportsSafeArea)
                {
                    On<iOS>().SetUseSafeArea(true);
                }
                else
                {
                    Padding = new Thickness(0, 20, 0, 0);
                }
            }
            else
            {
                // Non-iOS platforms get no padding at all.
                Padding = new Thickness(0, 0, 0, 0);
            }
        }
	}
}
