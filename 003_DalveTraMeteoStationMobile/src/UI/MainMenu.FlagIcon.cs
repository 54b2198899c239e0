/*
 * Supplies a data template that renders one centered 20 by 20 flag image with an 8 unit margin.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace DalveTra.MeteoStation.Mobile.UI
{
    public partial class MainMenu : BaseContentPage
    {
        private DataTemplate CreateFlagIconTemplate()
        {
            return new DataTemplate(() =>
            {
                var imgFlag = new Image
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(8),
                    HeightRequest = 20,
                    WidthRequest = 20,
                };
                // The source is the menu itself rather than each item's context, so every
                // templated item shows the same FlagIconFileName value.
                imgFlag.SetBinding(Image.SourceProperty, new Binding()
                {
                    Source = this,
                    Path = "FlagIconFileName",
                });
                return imgFlag;
            });
        }
    }
}
