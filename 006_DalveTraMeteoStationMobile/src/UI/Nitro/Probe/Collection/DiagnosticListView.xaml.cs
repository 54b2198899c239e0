/*
 * Defines a ListView subclass built from its compiled XAML markup, with no behaviour added here
 * beyond loading that markup.
 */
using Plugin.BluetoothLE;
using DalveTra.MeteoStation.Mobile.Services;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;
using Device = Microsoft.Maui.Controls.Device;

namespace DalveTra.MeteoStation.Mobile.UI.Nitro.Probe.Collection
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DiagnosticListView : ListView
	{
		#region Construction

		public DiagnosticListView()
		{
			// Loads the XAML, so the elements and bindings it declares exist only after this call
			// returns.
			InitializeComponent();
		}

		#endregion
	}
}
