/*
 * Scroll view whose content is declared in its XAML, compiled at build time.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace DalveTra.MeteoStation.Mobile.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ModalHelpTemplate : ScrollView
    {
        public ModalHelpTemplate()
        {
            // Loads the XAML-defined content into this view.
            InitializeComponent();
        }
    }
}
