/*
 * Code-behind for a compiled XAML view based on TaskProgressLayout that lets callers move keyboard
 * focus to its txtEntry field.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Nitro.Probe.Collection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CollectionManualView : TaskProgressLayout
    {
        public CollectionManualView()
        {           
            // Loads the compiled XAML, which creates txtEntry for FocusInput.
            this.InitializeComponent();
        }

        public void FocusInput() => this.txtEntry.Focus();
    }
}
