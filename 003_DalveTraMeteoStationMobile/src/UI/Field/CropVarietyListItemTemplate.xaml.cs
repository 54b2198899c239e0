/*
 * Supplies a list cell whose layout comes from XAML that is compiled at build time.
 */
using DalveTra.MeteoStation.Mobile.UI.Field;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
namespace DalveTra.MeteoStation.Mobile.UI.Field;
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CropVarietyListItemTemplate : ViewCell
{
    public CropVarietyListItemTemplate()
    {
        // Builds the views declared in the XAML; without this call the cell stays empty.
        InitializeComponent();
    }
}
