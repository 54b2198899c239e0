/*
 * Registration step whose SerialNumber and SecurityCode properties read and write the two text
 * boxes directly, without storing copies.
 */
namespace DalveTra.MeteoStation.Mobile.UI.MeteoStation.Register;

public partial class CodeInputPage : StepView
{
	public string SerialNumber
	{
		get => txtSerialNumber.Text;
		set => txtSerialNumber.Text = value;
	}

	public string SecurityCode
	{
		get => txtSecurityCode.Text;
		set => txtSecurityCode.Text = value;
	}

    public CodeInputPage()
	{
		InitializeComponent();
	}
}
