/*
 * Code-behind for a page whose XAML is compiled at build time.
 */
namespace DalveTra.MeteoStation.Mobile.UI.MeteoStation.Register;

using Microsoft.Maui.Controls.Xaml;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class PrerequisitesPage
{
    public PrerequisitesPage()
    {
        // Builds the controls declared in the page's XAML markup.
        InitializeComponent();
    }
}
