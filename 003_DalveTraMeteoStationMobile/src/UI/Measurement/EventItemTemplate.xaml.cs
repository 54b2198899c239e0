
/*
 * Builds the XAML-compiled layout on construction, then runs Initialize.
 */
namespace DalveTra.MeteoStation.Mobile.UI.Measurement;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class EventItemTemplate	
{
	public EventItemTemplate()
	{
        InitializeComponent();
        // Called after InitializeComponent, so XAML elements already exist.
        Initialize();
    }
}
