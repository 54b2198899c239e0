/*
 * Bindable holder for a list of colours and a horizontal or vertical orientation. Any rendering of
 * the gradient has to come from code that reads these properties.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace DalveTra.MeteoStation.Mobile.UI
{
    public class Gradient : ContentView
    {
        /// <summary>
        /// One shared empty array is the default, so every instance starts with zero colours until
        /// BackgroundColors is set.
        /// </summary>
        static readonly Color[] emptyArray = new Color[0];
        public static readonly BindableProperty BackgroundColorsProperty =
            BindableProperty.Create(
                nameof(BackgroundColors), typeof(Color[]), typeof(Gradient), emptyArray);

        public static readonly BindableProperty OrientationProperty =
            BindableProperty.Create(
                nameof(Orientation), typeof(StackOrientation), typeof(Gradient), StackOrientation.Horizontal);

        public Color[] BackgroundColors
        {
            get { return (Color[])GetValue(BackgroundColorsProperty); }
            set { SetValue(BackgroundColorsProperty, value); }
        }

        public StackOrientation Orientation
        {
            get { return (StackOrientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }
    }
}
