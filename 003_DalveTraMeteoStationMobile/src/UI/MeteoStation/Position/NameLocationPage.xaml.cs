/*
 * A wizard step page whose LocationName property reads and writes the txtName control's text.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.MeteoStation.Position;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class NameLocationPage : StepView
{
	/// <summary>
	/// Valid only after InitializeComponent has created txtName.
	/// </summary>
	public string LocationName
	{
		get
		{
			return txtName.Text;
		}
		set
		{
			txtName.Text = value;
		}
	}
	public NameLocationPage()
	{
		InitializeComponent();
	}

	public NameLocationPage(bool manuallyManageButtons) : base(manuallyManageButtons, true)
	{
		InitializeComponent();
	}
}
