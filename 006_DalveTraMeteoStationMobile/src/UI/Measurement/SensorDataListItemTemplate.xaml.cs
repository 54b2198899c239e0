/*
 * Code-behind for a list cell whose layout comes from its paired XAML, which is compiled at build
 * time.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Measurement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SensorDataListItemTemplate : ViewCell
    {
        /// <summary>
        /// InitializeComponent builds the cell's XAML-defined content; without this call that
        /// content is never created.
        /// </summary>
        public SensorDataListItemTemplate() =>
            InitializeComponent();
    }

}
