/*
 * Header control backed by compiled XAML that adds a bindable numeric Value for its markup to
 * display.
 */
using DalveTra.MeteoStation.Localization;

namespace DalveTra.MeteoStation.Mobile.UI.Measurement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GaugeHeader : Header
    {
        /// <summary>
        /// By default, bindings only carry values from the source into this control.
        /// </summary>
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(double), typeof(GaugeHeader), defaultBindingMode: BindingMode.OneWay);


        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public GaugeHeader()
        {
            // Builds the XAML-defined children.
            InitializeComponent();
        }
    }
}
