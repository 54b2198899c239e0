/*
 * A ViewCell whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Measurement {
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class SensorDataTableItemTemplate : ViewCell {

    public SensorDataTableItemTemplate() {
      // Builds the cell's views from the paired XAML; named elements stay null before this call.
      InitializeComponent();
    }
  }
}
