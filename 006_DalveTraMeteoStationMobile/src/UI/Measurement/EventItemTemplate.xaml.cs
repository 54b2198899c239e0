/*
 * Defines a list cell whose layout comes from its paired XAML, which is compiled at build time.
 */
using DalveTra.MeteoStation.Localization.Resources;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Measurement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventItemTemplate : ViewCell
    {
        public EventItemTemplate()
        {
            // Builds the views declared in the XAML; without this call the cell stays empty.
            InitializeComponent();
        }
    }
}
