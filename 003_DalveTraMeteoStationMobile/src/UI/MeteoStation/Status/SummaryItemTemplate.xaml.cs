/*
 * A list cell whose content is declared in XAML compiled at build time.
 */
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.MeteoStation.Status;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SummaryItemTemplate : ViewCell
{
	public SummaryItemTemplate()
	{
		// Builds the cell's content from that XAML.
		InitializeComponent();
	}
}
