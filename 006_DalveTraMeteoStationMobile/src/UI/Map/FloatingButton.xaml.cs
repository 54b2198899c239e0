/*
 * A Grid-based control exposes text, colours and a symbol as bindable properties and raises Tapped
 * after a tap. Each tap disables the tap target, plays an opacity pulse on the flash element,
 * raises Tapped, and re-enables the target five seconds later on the main thread.
 */
using System;
using System.Threading.Tasks;
using DalveTra.MeteoStation.Mobile.Extensions;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Map
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FloatingButton : Grid
    {
        /// <summary>
        /// Both colour properties default to null, so their getters return null until a value is
        /// set or bound.
        /// </summary>
        public static BindableProperty TextColorProperty = BindableProperty.Create("TextColor", typeof(Color), typeof(FloatingButton), null, BindingMode.TwoWay);
        public Color TextColor
        {
            get
            {
                return (Color)GetValue(TextColorProperty);
            }
            set
            {
                SetValue(TextColorProperty, value);
            }
        }

        public static BindableProperty ColorProperty = BindableProperty.Create("Color", typeof(Color), typeof(FloatingButton), null, BindingMode.TwoWay);
        public Color Color
        {
            get
            {
                return (Color)GetValue(ColorProperty);
            }
            set
            {
                SetValue(ColorProperty, value);
            }
        }

        /// <summary>
        /// Text and Symbol default to an empty string, so their getters return "" rather than null
        /// before any value is set.
        /// </summary>
        public static BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(FloatingButton), string.Empty, BindingMode.TwoWay);
        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }
            set
            {
                SetValue(TextProperty, value);
            }
        }

        public static BindableProperty SymbolProperty = BindableProperty.Create("Symbol", typeof(string), typeof(FloatingButton), string.Empty, BindingMode.TwoWay);
        public string Symbol
        {
            get
            {
                return (string)GetValue(SymbolProperty);
            }
            set
            {
                SetValue(SymbolProperty, value);
            }
        }

        public event EventHandler Tapped;

        public FloatingButton()
        {
            InitializeComponent();
        }

        async void TappedInternal(object sender, EventArgs e)
        {
            // Disabling the target first stops repeated taps from starting another pulse or
            // raising Tapped again during the pulse and cooldown.
            tapSink.IsEnabled = false;
            // Awaiting the pulse means subscribers are notified only after the animation finishes.
            await tapFlash.PulseOpacity(0, 0.7, 16, 500, null, true, null);

            Tapped?.Invoke(this, EventArgs.Empty);

            // The cooldown is not awaited, so the handler returns right after raising Tapped; the
            // IsEnabled change is marshalled back to the main thread.
            Extensions.ETask.Run(async () =>
            {
                await Task.Delay(5000);
                Device.BeginInvokeOnMainThread(() => tapSink.IsEnabled = true);
            });
        }
    }
}
