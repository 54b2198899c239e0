/*
 * Code-behind that gives a SensorHeader its layout defined in XAML.
 */
namespace DalveTra.MeteoStation.Mobile.UI.Measurement;

public partial class SensorHeaderTemplate : SensorHeader
{
	public SensorHeaderTemplate()
	{
        // Builds the controls declared in the paired XAML markup.
        InitializeComponent();
    }
}
