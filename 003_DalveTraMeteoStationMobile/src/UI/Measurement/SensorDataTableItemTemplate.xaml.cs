/*
 * Code-behind for a list cell whose layout is compiled from its XAML markup.
 */
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Measurement;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SensorDataTableItemTemplate : ViewCell
{
	public SensorDataTableItemTemplate()
	{
		// Builds the cell's layout from the XAML.
		InitializeComponent();
	}
}
