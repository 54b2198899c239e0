/*
 * An Image subclass whose content is defined in its compiled XAML, loaded by InitializeComponent
 * in the constructor.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]       
    public partial class Chevron : Image
    {
        public Chevron()
        {
            InitializeComponent();
        }
    }
}
