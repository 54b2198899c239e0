/*
 * Code-behind for a list ViewCell whose layout comes from its build-time compiled XAML.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.MeteoStation.Status;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class RSSITemplate : ViewCell
{
    public RSSITemplate()
    {
        // Builds the XAML-declared content; without it the cell stays empty.
        InitializeComponent();
    }
}
