/*
 * Defines a Xamarin.Forms ViewCell whose layout is compiled XAML, which the constructor loads.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Forecast
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HourlyForecastTemplate : ViewCell
    {
        public HourlyForecastTemplate()
        {
            // Builds the cell's child views; x:Name fields stay null until this runs.
            InitializeComponent();
        }
    }
}
