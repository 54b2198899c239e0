using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Field.Import
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FinishPage : StepPage
    {
        public FinishPage()
        {
            // Builds the XAML layout; lblPrompt stays null until this runs.
            InitializeComponent();
        }
    }
}
