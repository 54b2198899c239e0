/*
 * Defines a sensor header control on top of Header that exposes an image source string, popup text
 * and a collection of popup options as two-way bindable properties. The constructor builds the
 * XAML layout, then attaches an effect, resolved by name, to the popup button.
 */
using DalveTra.MeteoStation.Mobile.UI.Measurement;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Measurement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SensorHeader : Header
    {
        /// <summary>
        /// The default is string.Empty, so an unset image reads as empty rather than null; two-way
        /// mode lets changes made by the control reach the bound source.
        /// </summary>
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(string), typeof(SensorHeader), string.Empty, BindingMode.TwoWay);

        /// <summary>
        /// Unlike ImageSource, this defaults to null.
        /// </summary>
        public static readonly BindableProperty PopupTextProperty = BindableProperty.Create(nameof(PopupText), typeof(string), typeof(SensorHeader), default(string), BindingMode.TwoWay);

        public static readonly BindableProperty PopupOptionsProperty = BindableProperty.Create(nameof(PopupOptions), typeof(System.Collections.IEnumerable), typeof(SensorHeader), default(System.Collections.IEnumerable), BindingMode.TwoWay);
        public string ImageSource
        {
            get => (string)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        public string PopupText
        {
            get => (string)GetValue(PopupTextProperty);
            set => SetValue(PopupTextProperty, value);
        }

        public System.Collections.IEnumerable PopupOptions
        {
            get => (System.Collections.IEnumerable)GetValue(PopupOptionsProperty);
            set => SetValue(PopupOptionsProperty, value);
        }

        public SensorHeader()
        {
            InitializeComponent();
            // This must follow InitializeComponent, because btnPopup exists only once the XAML has
            // been loaded.
            btnPopup.Effects.Add(Effect.Resolve("DalveTra.PopupEffect"));
        }
    }
}
