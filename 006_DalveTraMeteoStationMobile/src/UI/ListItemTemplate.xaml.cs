/*
 * Code-behind for a list cell whose layout comes from build-compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI

{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ListItemTemplate : ViewCell
	{
		public ListItemTemplate()
		{
			// Builds the cell's views from its XAML before anything can use them.
			InitializeComponent();
		}
	}
}
