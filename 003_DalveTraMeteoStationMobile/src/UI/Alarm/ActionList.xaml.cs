/*
 * Code-behind for a ListView whose layout is defined in compiled XAML markup.
 */
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Alarm
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActionList : Microsoft.Maui.Controls.ListView
    {
        public ActionList()
        {
            // Builds the list's content from its XAML markup.
            InitializeComponent();
        }
    }
}
