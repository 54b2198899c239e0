/*
 * A transfer step page that shows an ownership-transfer prompt built from a serial number and
 * reads or sets the owner name in a text box.
 */
using Microsoft.Maui.Controls.Xaml;
using DalveTra.MeteoStation.Localization.Text;

namespace DalveTra.MeteoStation.Mobile.UI.Transfer;
using Common = DalveTra.MeteoStation.Localization.Text.Common;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class OwnerInputPage : StepView
{
    private string serialNumber;
    public string SerialNumber
    {
        get => serialNumber;
        set
        {
            serialNumber = value;
            // The label is rebuilt on every assignment, with the serial number filling the
            // localized prompt's placeholder.
            lblPrompt.Text = string.Format(Common.OwnershipTransferPrompt, serialNumber);
        }
    }

    public string Name
    {
        // No backing field is kept, so the value is whatever the text box currently holds.
        get => txtName.Text;
        set => txtName.Text = value;
    }

    public OwnerInputPage()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Passes the button flag and true to the StepView constructor.
    /// </summary>
    public OwnerInputPage(bool manuallyManageButtons)
        : base(manuallyManageButtons, true)
    {
        InitializeComponent();
    }
}
