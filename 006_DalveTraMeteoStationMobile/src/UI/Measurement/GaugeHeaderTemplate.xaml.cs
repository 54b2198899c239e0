/*
 * XAML-compiled view deriving from GaugeHeader; its constructor loads the markup through
 * InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Measurement
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GaugeHeaderTemplate : GaugeHeader
	{
		public GaugeHeaderTemplate()
		{
			InitializeComponent();
		}
	}
}
