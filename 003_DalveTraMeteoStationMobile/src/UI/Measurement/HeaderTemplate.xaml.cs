/*
 * Code-behind for a Grid-based header view whose layout is defined in compiled XAML.
 */
namespace DalveTra.MeteoStation.Mobile.UI.Measurement;

[global::Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
public partial class HeaderTemplate : global::Microsoft.Maui.Controls.Grid
{
	public HeaderTemplate() 
	{
		// Builds the children declared in the paired XAML; without this call the grid stays empty.
		InitializeComponent();
	}
}
