/*
 * Builds a gesture list item from its compiled XAML, then runs Initialize.
 */
using DalveTra.MeteoStation.Mobile.UI.TriggerActions;

namespace DalveTra.MeteoStation.Mobile.UI.Measurement;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class AggregateItemTemplate : GestureListItem
{
	public AggregateItemTemplate()
	{
		InitializeComponent();

        // Runs after InitializeComponent, so elements declared in XAML already exist.
        Initialize();
    }
}
