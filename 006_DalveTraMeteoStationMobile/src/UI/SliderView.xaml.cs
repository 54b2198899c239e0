/*
 * A MAUI StackLayout pairs the slider and text entry that InitializeComponent builds, and exposes
 * decimal Value, Minimum and Maximum bindable properties plus three color properties. Typed text
 * that parses outside Minimum..Maximum is overwritten with the nearer bound, after which
 * TextChanged is raised to subscribers. Slider movements are re-raised as ValueChanged with this
 * view as the sender. Changes to Value pass through static callbacks into virtual OnValueChanging
 * and OnValueChanged hooks, which do nothing here so that subclasses can react.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SliderView : StackLayout
    {
        #region Public bindable properties

        /// <summary>
        /// MAUI runs the changing callback before the new value is stored and the changed callback
        /// after it, each handing both the old and new values on to the virtual hooks.
        /// </summary>
        public static BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(decimal), typeof(SliderView), null, BindingMode.OneWay,
                propertyChanged: OnValuePropertyChanged, propertyChanging: OnValuePropertyChanging);

        public decimal Value
        {
            get => (decimal)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        /// <summary>
        /// Minimum and Maximum default to 0 and 1 and are read whenever typed text is clamped.
        /// </summary>
        public static BindableProperty MinimumProperty =
            BindableProperty.Create(nameof(Minimum), typeof(decimal), typeof(SliderView), decimal.Zero, BindingMode.OneWay);

        public decimal Minimum
        {
            get => (decimal)GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        public static BindableProperty MaximumProperty =
            BindableProperty.Create(nameof(Maximum), typeof(decimal), typeof(SliderView), decimal.One, BindingMode.OneWay);

        public decimal Maximum
        {
            get => (decimal)GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }

        public static BindableProperty MinimumTrackColorProperty =
            BindableProperty.Create(nameof(MinimumTrackColor), typeof(Color), typeof(SliderView), null);

        public Color MinimumTrackColor
        {
            get => (Color)GetValue(MinimumTrackColorProperty);
            set => SetValue(MinimumTrackColorProperty, value);
        }

        public static BindableProperty MaximumTrackColorProperty =
            BindableProperty.Create(nameof(MaximumTrackColor), typeof(Color), typeof(SliderView), null);

        public Color MaximumTrackColor
        {
            get => (Color)GetValue(MaximumTrackColorProperty);
            set => SetValue(MaximumTrackColorProperty, value);
        }

        public static BindableProperty ThumbColorProperty =
            BindableProperty.Create(nameof(ThumbColor), typeof(Color), typeof(SliderView), null);

        public Color ThumbColor
        {
            get => (Color)GetValue(ThumbColorProperty);
            set => SetValue(ThumbColorProperty, value);
        }

        #endregion

        #region Protected properties

        /// <summary>
        /// Lets subclasses reach the inner slider, which is otherwise only private to this class.
        /// </summary>
        protected Slider Slider => slider;

        #endregion

        #region Public events

        public event EventHandler<ValueChangedEventArgs> ValueChanged;
        public event EventHandler<TextChangedEventArgs> TextChanged;

        #endregion

        #region Constructor

        public SliderView()
        {
            InitializeComponent();
        }

        #endregion

        #region Event handlers

        private void Slider_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            // Event args pass through unchanged, but the sender becomes this view instead of the
            // inner slider.
            ValueChanged?.Invoke(this, e);
        }

        private void Text_TextChanged(object sender, TextChangedEventArgs e)
        {
            // With Minimum 0 and Maximum 10, typing "15" parses to 15, so the entry is rewritten
            // to "10". Text that fails to parse, such as "" or "-", is left as typed. Because the
            // upper check runs last, if Minimum exceeds Maximum the text ends up as Maximum.
            if(e.NewTextValue != e.OldTextValue &&
                decimal.TryParse(e.NewTextValue, out var value))
            {
                if (value < Minimum) text.Text = Minimum.ToString();
                if (value > Maximum) text.Text = Maximum.ToString();
            }

            // Raised whether or not the text parsed or was rewritten.
            TextChanged?.Invoke(this, e);
        }

        /// <summary>
        /// The same clamping for an entry outside this view: when the typed number lies outside
        /// low..high, fixedString is the nearest bound to write back and the result is true;
        /// otherwise fixedString is the typed text.
        /// </summary>
        public static bool NeedsFix(object sender, TextChangedEventArgs e, decimal low, decimal high, out string fixedString)
        {
            // Defaults to the typed text, so unparsed or in-range input comes back unchanged.
            fixedString = e.NewTextValue;

            if (e.NewTextValue != e.OldTextValue &&
                decimal.TryParse(e.NewTextValue, out var value))
            {
                if (value < low) fixedString = low.ToString();
                if (value > high) fixedString = high.ToString();
            }

            // With low 0 and high 10, "12" yields "10" and true, while "abc" yields "abc" and
            // false.
            return fixedString != e.NewTextValue;
        }

        #endregion

        #region Change value methods

        /// <summary>
        /// The hooks receive plain decimals, so each static callback casts both the bindable and
        /// the boxed values.
        /// </summary>
        private static void OnValuePropertyChanging(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as SliderView).OnValueChanging((decimal)oldValue, (decimal)newValue);
        }

        /// <summary>
        /// Runs before the new Value is stored, so GetValue here still returns oldValue.
        /// </summary>
        protected virtual void OnValueChanging(decimal oldValue, decimal newValue)
        {
        }

        private static void OnValuePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as SliderView).OnValueChanged((decimal)oldValue, (decimal)newValue);
        }

        /// <summary>
        /// Runs after the new Value is stored.
        /// </summary>
        protected virtual void OnValueChanged(decimal oldValue, decimal newValue)
        {
        }

        #endregion
    }
}
