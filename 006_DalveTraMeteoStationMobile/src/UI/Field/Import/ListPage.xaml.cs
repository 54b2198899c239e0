using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Field.Import {
    /// <summary>
    /// Page for displaying the field list used as a step of field import.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListPage : StepPage {
        public ListPage() :base(false, false) {
            // Builds the compiled XAML tree, wiring busy state, input blocking and the next button
            // to the binding context.
            InitializeComponent();
        }
    }
}
