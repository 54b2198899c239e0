using Microsoft.Maui.Controls.Xaml;
using DalveTra.MeteoStation.Mobile.Models;

namespace DalveTra.MeteoStation.Mobile.UI.MeteoStation.Network
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrerequisitesPage : StepView
    {
        /// <summary>
        /// Shows help about a prerequisite (set by the wizard that hosts the step).
        /// </summary>
        public Command<ModalHelpTemplateViewModel> HelpCommand { get; set; }

        public PrerequisitesPage()
        {
            InitializeComponent();
        }
    }
}
