/*
 * Code-behind for a ViewCell whose content is defined in XAML.
 */
namespace DalveTra.MeteoStation.Mobile.UI.Field;

public partial class ManagementListViewGroupHeaderTemplate : ViewCell
{
	public ManagementListViewGroupHeaderTemplate()
	{
		// Loads the XAML layout; named elements are unset until this runs.
		InitializeComponent();
	}
}
