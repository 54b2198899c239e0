/*
 * Grid layout for the sensor data page whose header passes its own binding context on to each
 * child added to it.
 */
namespace DalveTra.MeteoStation.Mobile.UI.Measurement;

public partial class SensorDataPageLayout : Grid
{
    public SensorDataPageLayout()
    {
        InitializeComponent();
    }

    private void header_BindingContextChanged(object sender, EventArgs e)
    {

    }

    private void header_ChildAdded(object sender, ElementEventArgs e)
    {
        e.Element.BindingContext = header.BindingContext;
    }
}
