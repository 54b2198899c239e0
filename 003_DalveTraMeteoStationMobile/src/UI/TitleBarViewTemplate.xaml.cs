/*
 * Code-behind for a Grid-based title bar whose layout comes from compiled XAML loaded at
 * construction.
 */
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI {
    [global::Microsoft.Maui.Controls.Xaml.XamlCompilation(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
    public partial class TitleBarViewTemplate : global::Microsoft.Maui.Controls.Grid {

        public TitleBarViewTemplate() {
            // Builds the grid's children from the XAML markup.
            InitializeComponent();
        }
    }
}
