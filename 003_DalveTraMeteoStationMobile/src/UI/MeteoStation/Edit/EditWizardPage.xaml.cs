/*
 * Runs a stepper wizard for renaming a device. When the user asks to finish on the name step, the
 * name goes to DeviceEditService. A failure cancels the finish and shows the service's message on
 * that step; success pops the page.
 */
using CommunityToolkit.Mvvm.Messaging;
using DalveTra.MeteoStation.Web.Models;
using System.ComponentModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Services;

namespace DalveTra.MeteoStation.Mobile.UI.MeteoStation.Edit;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class EditWizardPage : CommonContentPage
{
	private DeviceEditService service;	
	
	public EditWizardPage(DeviceConfigurationSummary model)
	{
		InitializeComponent();
		stepper.FinishRequested += EditWizardPage_FinishRequested;
		service = new (TokenServiceHelper.SessionToken, model.DeviceID);
		nameInputPage.Name = model.DeviceOwnershipName;
	}

	private async void EditWizardPage_FinishRequested(object? sender, CancelEventArgs e)
	{
		var stepPage = stepper.CurrentStep;
		var ok = true;	
		// Only the name step sends an edit; finishing any other step leaves ok true and closes the
		// page.
		if (stepper.CurrentStep == nameInputPage)
		{
			string name = nameInputPage.Name;
			ok = (await service.Edit(name)).Success;
		}	

		stepPage.StopActivity();
		// Cancel is set only when the edit reports failure.
		e.Cancel = !ok;
		if (e.Cancel)
		{
			stepPage.Message = service.LastMessage;
		}
		else
		{

			await Navigation.TPopAsync();
		}
	}
}
