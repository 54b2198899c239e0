/*
 * Code-behind for a XAML-compiled view derived from GaugeHeader; the constructor loads its markup
 * with InitializeComponent.
 */
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Measurement;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class GaugeHeaderTemplate : GaugeHeader
{
    public GaugeHeaderTemplate()
    {
        InitializeComponent();
    }
}
