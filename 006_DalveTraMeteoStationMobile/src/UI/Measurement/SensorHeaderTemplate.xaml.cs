/*
 * A header view whose layout comes from its compiled XAML, which the constructor builds through
 * InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Measurement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SensorHeaderTemplate : SensorHeader
    {
        public SensorHeaderTemplate() : base()
        {
            InitializeComponent();
        }
    }
}
