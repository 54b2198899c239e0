/*
 * A list cell whose layout comes from its paired XAML, compiled at build time.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Measurement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConditionDataListItemTemplate : ViewCell
    {
        public ConditionDataListItemTemplate()
        {
            // Builds the XAML-declared view, so its named elements are only set after this call.
            InitializeComponent();
        }
    }
}
