/*
 * Button subclass whose constructor sets a minimum size request of 144 wide by 48 high; its
 * binding-context override only calls the base.
 */
using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.UI
{
    public class RoundButton:Button
    {
        public const int DefaultHeight = 48;
        public const int DefaultWidth = 144;

        public RoundButton()
        {
            MinimumHeightRequest = DefaultHeight;
            MinimumWidthRequest = DefaultWidth;
        }
            protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
        }
    }
}
