using Plugin.BluetoothLE;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.Services.Hardware;
using DalveTra.MeteoStation.Mobile.Services.Uploader.WeatherView;
using DalveTra.MeteoStation.Mobile.Services.View;
using DalveTra.MeteoStation.Mobile.Tools;
using DalveTra.MeteoStation.Mobile.UI.Datagrid;
using DalveTra.MeteoStation.Web.Dto;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;

namespace DalveTra.MeteoStation.Mobile.UI.Nitro.Probe.Collection
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DiagnosticListView : ListView
	{
		#region Construction

		/// <summary>
		/// Everything shown here, from the header and footer to the fade triggers and commands, is
		/// declared in the XAML; this class adds no behavior beyond loading that markup.
		/// </summary>
		public DiagnosticListView()
		{
			// Builds the header and footer, so the x:Name fields are unset until this call
			// returns.
			InitializeComponent();
		}

		#endregion
	}
}
