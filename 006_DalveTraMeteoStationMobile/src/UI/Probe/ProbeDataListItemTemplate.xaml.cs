/*
 * A list cell whose content is declared in its paired XAML, compiled at build time; the
 * constructor only loads it.
 */
using DalveTra.MeteoStation.Mobile.Resources;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Probe
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProbeDataListItemTemplate : ViewCell
    {
        public ProbeDataListItemTemplate()
        {
            // Creates the child views declared in the XAML; without this call the cell has no
            // content.
            InitializeComponent();
        }
    }
}
