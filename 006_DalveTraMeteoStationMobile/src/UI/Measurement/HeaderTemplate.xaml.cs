/*
 * A Grid whose child layout is defined in compiled XAML and built on construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Measurement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HeaderTemplate : Grid
    {
        public HeaderTemplate()
        {
            // Without this call the Grid stays empty.
            InitializeComponent();
        }
    }
}
