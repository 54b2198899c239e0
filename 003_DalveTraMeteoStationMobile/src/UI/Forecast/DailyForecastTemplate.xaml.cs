/*
 * Code-behind for a list cell whose layout is defined in compiled XAML.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Forecast
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DailyForecastTemplate : ViewCell
    {
        public DailyForecastTemplate()
        {
            // Builds the cell's views from XAML; must run before any are used.
            InitializeComponent();
        }
    }
}
