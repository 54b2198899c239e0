/*
 * Code-behind for a list cell whose layout is declared in its paired XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Alarm
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BasicEventItemTemplate : ViewCell
    {
        public BasicEventItemTemplate()
        {
            // Builds the XAML-declared content; named elements stay null until this call returns.
            InitializeComponent();
        }
    }
}
