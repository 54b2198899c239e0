using CommunityToolkit.Maui.Views;
using DalveTra.MeteoStation.Localization;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.UI.MeteoStation.Position;
using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.UI.MeteoStation.Register;


public partial class RegisterWizardPage : CommonContentPage
{
	// API SERVICE
	private DeviceRegisterWizardService service;

	public RegisterWizardPage()
	{

		InitializeComponent();

		stepper.PreviousPageRequested += RegisterWizardPage_PreviousPageRequested;
		stepper.NextPageRequested += RegisterWizardPage_NextPageRequested;
		stepper.SkipPageRequested += RegisterWizardPage_SkipPageRequested;
		stepper.FinishRequested += RegisterWizardPage_FinishRequested;

		service = new DeviceRegisterWizardService(TokenServiceHelper.SessionToken);
	}

	private void RegisterWizardPage_SkipPageRequested(object sender, CancelEventArgs e)
	{
		stepper.TransitionForwards();
	}

	private void RegisterWizardPage_PreviousPageRequested(object sender, CancelEventArgs e)
	{
		if (stepper.CurrentStep == nameInputPage)
		{
			//Special case when a code was specified first 
			stepper.TransitionBackwards(cameraInputPage);
		}
		else
		{
			stepper.TransitionBackwards();
		}
	}

	private async void RegisterWizardPage_NextPageRequested(object sender, CancelEventArgs e)
	{
		var stepPage = stepper.CurrentStep;
		bool input_ok = true;

		// Validate input
		
		if (stepPage == cameraInputPage)
		{

#if !WINDOWS
			//Allow verification to be skipped because deviceVerification is null
			if (cameraInputPage.Model != null)
			{
				//Check first scanned item
				var result = await service.Verify(cameraInputPage.Model);
				input_ok = result.Success;
				if (input_ok)
				{
					stepper.TransitionForwards(nameInputPage);
					
					stepPage.StopActivity();

					CleanUp();

					return;
				}
				else
				{
					//Reset scanned data
					cameraInputPage.ResetScannedData();
				}
				
			}
#endif
		}
		else if (stepPage == codeInputPage)
		{
			var model = new DeviceVerification()
			{
				SerialText = codeInputPage.SerialNumber,
				PIN = codeInputPage.SecurityCode
			};

			//Check second taped codes
			var result = await service.Verify(model);
			input_ok = result.Success;
		}
		else if (stepPage == nameInputPage)
		{
			var name = nameInputPage.Name;

			var result = await service.Register(name);
			
			input_ok = result.Success;

			if (input_ok)
			{
				//Refresh user devices
				ProfileService.TriggerRefresh(TokenServiceHelper.SessionToken);

				//Create the wizard manually and pass the new meteostation ID
				var wizard_page = new PositionWizardPage(service.DeviceID, null);

				await this.ReplaceWith(wizard_page);

				return;
			}
		}

		//Cancel navigation if input was invalid
		e.Cancel = !input_ok;

		if (e.Cancel)
		{
			//Only show message on errors
			stepPage.Message = service.LastMessage;
		}
		else
		{
			stepper.TransitionForwards();
		}


		//Stop the action on the current step if not completed successfully
		stepPage.StopActivity();
	}

	private async void RegisterWizardPage_FinishRequested(object sender, System.EventArgs e)
	{
		//Clean up
		CleanUp();

		await Navigation.TPopAsync();
	}

	protected override bool OnBackButtonPressed()
	{
		//Clean up
		CleanUp();

		//Continue default logic
		return base.OnBackButtonPressed();
	}


	private void CleanUp()
	{
		//Release camera resources
		cameraInputPage.CleanUpOnDisappearing();
	}
}
