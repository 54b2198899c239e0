/*
 * A ViewCell for list rows whose layout is defined in compiled XAML markup.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI 
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListItemWithSubtitleTemplate : ViewCell 
    {
        public ListItemWithSubtitleTemplate()
        {
            // Builds the XAML-defined child views into this cell.
            InitializeComponent();
        }
    }
}
