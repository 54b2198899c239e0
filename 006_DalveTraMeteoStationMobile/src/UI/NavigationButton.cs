/*
 * Defines a Button that is sized 54 by 54 by default, with two shared styles from the app
 * resources that callers can assign.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace DalveTra.MeteoStation.Mobile.UI
{
    public class NavigationButton : Button
    {
        public static readonly int DefaultWidth = 54;
        public static readonly int DefaultHeight = 54;

        /// <summary>
        /// These lookups run once during static initialization, so the application resources must
        /// be loaded before this class is first used.
        /// </summary>
        public static readonly Style StyleFontAwesome =
            (Style) Application.Current.Resources["defaultNavigationButtonFontAwesome"];

        public static readonly Style StyleIonic =
            (Style) Application.Current.Resources["defaultNavigationButtonIonic"];

        public NavigationButton()
        {
            WidthRequest = DefaultWidth;
            HeightRequest = DefaultHeight;
        }
    }
}
