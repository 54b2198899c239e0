/*
 * Code-behind for a list cell whose layout is declared in compiled XAML.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Grant
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceListItemSupervisorTemplate : ViewCell
    {
        public DeviceListItemSupervisorTemplate()
        {
            // Loads the XAML-declared layout; named elements stay unset until this call runs.
            InitializeComponent();
        }
    }
}
