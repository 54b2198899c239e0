/*
 * A MAUI page derived from StepPage whose content comes entirely from its compiled XAML.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Field.Import
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FinishPage : StepPage
    {
        public FinishPage()
        {
            // Builds the controls declared in the XAML; without this call the page shows none of
            // them.
            InitializeComponent();
        }
    }
}
