/*
 * A Xamarin.Forms cell whose layout comes from its paired XAML, which the attribute compiles at
 * build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

using static Xamarin.Forms.PlatformConfiguration.iOSSpecific.Cell;

namespace DalveTra.MeteoStation.Mobile.UI.Forecast {
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class DailyForecastTemplate : ViewCell {
        public DailyForecastTemplate () {
            // Builds the cell's views from the XAML; without this call the cell has no content.
            InitializeComponent ();
        }
    }
}
