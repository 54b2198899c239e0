/*
 * Runs a two-step account registration. RegisterByEmail or RegisterByPhoneNumber first stores the
 * contact details in this instance's properties. Register then posts them to the register endpoint
 * and, on success, keeps the returned installation token and secondary-contact flag. Confirm posts
 * that stored token with the security code, confirmation kind, contact preference and lead source.
 * So Confirm relies on state left by a successful registration on the same instance.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using DalveTra.MeteoStation.Mobile.Models;

namespace DalveTra.MeteoStation.Mobile.Services
{
	internal class AccountRegisterWizardService : BaseService
	{
		public string InstallationToken { get; private set; }
		public string Email { get; private set; }
		public string PhoneNumber { get; private set; }
		public string PhoneNumberRegionCode { get; private set; }
		public bool IsPhoneConfirmation { get; private set; }
		public bool IsSecondaryContactNeeded { get; private set; }
		public Web.Models.Settings.ContactPreferenceModel ContactPreference { get; private set; }
		public string LeadSource { get; private set; }

		public AccountRegisterWizardService() : base()
		{

		}

		public async Task<bool> RegisterByEmail(string contactInfo)
		{
			//No Phone Number in this type of registration
			PhoneNumber = null;
			PhoneNumberRegionCode = null;

			Email = contactInfo;
			IsPhoneConfirmation = false;
			// Cleared so that a Confirm following an earlier phone registration on this instance
			// does not resend the old preference.
			ContactPreference = null;

			return await Register(isPhoneNumberProvided: false);
		}

		public async Task<bool> RegisterByPhoneNumber(string contactInfo, string regionCode, bool isTechnicalSupportRequested, bool isProductInformationRequested, string leadSource)
		{
			PhoneNumber = contactInfo;
			PhoneNumberRegionCode = regionCode;
			// Marks the later confirm request as a phone confirmation. The preference below copies
			// the phone and region just stored, so both requests carry the same values.
			IsPhoneConfirmation = true;
			ContactPreference = new Web.Models.Settings.ContactPreferenceModel
			{
				PhoneNumber = PhoneNumber,
				PhoneNumberRegionCode = PhoneNumberRegionCode,
				IsTechnicalSupportRequested = isTechnicalSupportRequested,
				IsProductInformationRequested = isProductInformationRequested
			};
			LeadSource = leadSource;

			return await Register(isPhoneNumberProvided: true);
		}

		private async Task<bool> Register(bool isPhoneNumberProvided)
		{
			var registerModel = new Web.Models.Account.RegisterModel();

			// Set to true on both paths; only IsPhoneNumberProvided tells the server which kind of
			// contact was given.
			registerModel.IsPhoneNumberEntrySupported = true;
			registerModel.IsPhoneNumberProvided = isPhoneNumberProvided;
			registerModel.Email = Email;
			registerModel.PhoneNumber = PhoneNumber;
			registerModel.PhoneNumberRegionCode = PhoneNumberRegionCode;

			var response = await PostAsync<Web.Models.Account.ConfirmModel>(Urls.Register, registerModel);

			// On failure InstallationToken and IsSecondaryContactNeeded keep whatever values an
			// earlier call left, and only false reaches the caller.
			if (response.Success)
			{
				InstallationToken = response.Data.InstallationToken;
				IsSecondaryContactNeeded = response.Data.IsSecondaryContactNeeded;
			}

			return response.Success;
		}

		public async Task<bool> Confirm(string securityCode)
		{
			var model = new Web.Models.Account.ConfirmModel
			{
				InstallationToken = this.InstallationToken,
				IsPhoneConfirmation = this.IsPhoneConfirmation,
				SecurityCode = securityCode,
				ContactPreference = this.ContactPreference,
				LeadSource = this.LeadSource
			};

			// Only the Success flag is returned; any data in the confirm response is discarded.
			return (await PostAsync<StatusModel>(Urls.Confirm, model)).Success;
		}
	}
}
