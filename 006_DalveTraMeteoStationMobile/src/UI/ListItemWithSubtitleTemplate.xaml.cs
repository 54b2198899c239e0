/*
 * Code-behind for a list cell whose layout comes from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListItemWithSubtitleTemplate : ViewCell
    {
        public ListItemWithSubtitleTemplate()
        {
            // Loads the XAML-defined layout into this cell; skipping it leaves the cell without
            // content.
            InitializeComponent();

        }
    }
}
