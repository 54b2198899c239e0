/*
 * Declares a Button subclass that applies the default minimum height and width at construction.
 * Its binding-context override only calls the base.
 */
using Microsoft.Maui.Controls.Shapes;

namespace DalveTra.MeteoStation.Mobile.UI;
public class RoundButton : Button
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
