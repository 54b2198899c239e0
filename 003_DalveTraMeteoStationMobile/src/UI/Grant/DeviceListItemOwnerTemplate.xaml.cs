/*
 * Code-behind for a list cell whose layout is defined in the paired XAML markup.
 */
namespace DalveTra.MeteoStation.Mobile.UI.Grant;

public partial class DeviceListItemOwnerTemplate : ViewCell
{
    public DeviceListItemOwnerTemplate()
    {
        InitializeComponent();
    }
}
