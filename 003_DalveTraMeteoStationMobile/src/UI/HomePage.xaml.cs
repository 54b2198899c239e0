/*
 * Home screen whose buttons either delete the stored installation token or push another page onto
 * the navigation stack through the TPushAsync extension. Every navigation handler builds its page
 * at click time. The handlers are async void, as event handlers must be.
 */
namespace DalveTra.MeteoStation.Mobile.UI;

using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.UI.Measurement;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class HomePage : CommonContentPage
{
	public HomePage()
	{
		this.InitializeComponent();
	}

	public void btnReset_Clicked(object sender, EventArgs e)
	{
		IdentityServiceHelper.DeleteToken();
		// The alert is not awaited, so the handler returns while the dialog is still open; nothing
		// here resets app state beyond deleting the token.
		DisplayAlert("", $"Installation token deleted.{Environment.NewLine}Restart the application.", "OK");
	}

	public async void btnMsDashboard_Clicked(object sender, EventArgs e)
	{
		await Navigation.TPushAsync(new DashboardPage());
	}

	public async void btnMsList_Clicked(object sender, EventArgs e)
	{
		await Navigation.TPushAsync(new MeteoStation.List());
	}

	public async void btnMeteoMap_Clicked(object sender, EventArgs e)
	{
		await Navigation.TPushAsync(MainPage.CreateDefaultMainPage());
	}

	public async void btnFarms_Clicked(object sender, EventArgs e)
	{
		await Navigation.TPushAsync(new Field.List());
	}

	public async void btnField_Clicked(object sender, EventArgs e)
	{
		await Navigation.TPushAsync(new Field.DesignWizardPage());
	}
}
