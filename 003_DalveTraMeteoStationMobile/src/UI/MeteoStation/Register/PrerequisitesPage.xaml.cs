namespace DalveTra.MeteoStation.Mobile.UI.MeteoStation.Register;

using Microsoft.Maui.Controls.Xaml;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class PrerequisitesPage
{
    /// <summary>
    /// Shows help about a prerequisite (set by the wizard that hosts the step).
    /// </summary>
    public Command<Models.ModalHelpTemplateViewModel> HelpCommand { get; set; }

    public PrerequisitesPage()
    {
        // Builds the layout declared in the XAML; without it the step shows nothing.
        InitializeComponent();
    }
}
