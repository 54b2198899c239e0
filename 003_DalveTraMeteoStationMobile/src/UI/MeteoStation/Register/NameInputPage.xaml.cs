/*
 * Registration step whose Name property reads and writes the name text box directly.
 */
namespace DalveTra.MeteoStation.Mobile.UI.MeteoStation.Register;

public partial class NameInputPage : StepView
{
    public NameInputPage()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Forwards the caller's button flag to StepView, always passing true as its second argument.
    /// </summary>
    public NameInputPage(bool manuallyManageButtons) : base(manuallyManageButtons, true)
    {
        InitializeComponent();
    }

    public string Name
    {
        get => txtName.Text;
        set => txtName.Text = value;
    }
}
