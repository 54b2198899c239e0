/*
 * Code-behind for a Xamarin.Forms cell whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Measurement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AggregateItemTemplate : ViewCell
    {
        public AggregateItemTemplate()
        {
            // Builds the cell's XAML-declared content; without this call the cell shows nothing.
            InitializeComponent();
        }
    }
}
