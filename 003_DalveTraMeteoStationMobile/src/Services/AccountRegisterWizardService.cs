using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Account;
using DalveTra.MeteoStation.Web.Models.Settings;

namespace DalveTra.MeteoStation.Mobile.Services;

/// <summary>
/// Keeps wizard state between steps; each register call overwrites the contact fields before
/// posting.
/// </summary>
class AccountRegisterWizardService : BaseService
{
    /// <summary>
    /// Retreived from HTTP response
    /// </summary>
    public string InstallationToken { get; private set; }

    /// <summary>
    /// New account Email
    /// </summary>
    public string Email { get; private set; }

    public string PhoneNumber { get; private set; }
    public string PhoneNumberRegionCode { get; private set; }

    /// <summary>
    /// Indicates if 'activation code' will be sent to phone number instead of Email
    /// </summary>
    public bool IsPhoneConfirmation { get; private set; }

    /// <summary>
    /// Indicates if additional contact is needed before validating confirmation code.
    /// In case user didnt speciy a phone number in step one.
    /// </summary>
    public bool IsSecondaryContactNeeded { get; private set; }

    public ContactPreferenceModel ContactPreference { get; private set; }

    public string LeadSource { get; private set; }

    /// <summary>
    /// New account installation/register, email/password information
    /// </summary>
    /// <param name="contactInfo"></param>
    /// <returns></returns>
    public async Task<StatusModel<ConfirmModel>> RegisterByEmail(string contactInfo)
    {
        // Clears phone data left from an earlier phone registration so the request carries only
        // the email.
        PhoneNumber = null;
        PhoneNumberRegionCode = null;
        Email = contactInfo;
        IsPhoneConfirmation = false;
        // LeadSource is not reset here, so a value from an earlier phone registration is still
        // sent by Confirm.
        ContactPreference = null;

        return await Register(false);
    }

    public async Task<StatusModel<ConfirmModel>> RegisterByPhoneNumber(string contactInfo, string regionCode, bool isTechnicalSupportRequested, bool isProductInformationRequested, string leadSource)
    {
        // Email is kept, so a phone registration after an email one sends both contacts in the
        // request.
        PhoneNumber = contactInfo;
        PhoneNumberRegionCode = regionCode;
        // Set before posting; a successful response replaces it with the server's decision.
        IsPhoneConfirmation = true;
        ContactPreference = new()
        {
            PhoneNumber = PhoneNumber,
            PhoneNumberRegionCode = PhoneNumberRegionCode,
            IsTechnicalSupportRequested = isTechnicalSupportRequested,
            IsProductInformationRequested = isProductInformationRequested
        };
        LeadSource = leadSource;

        return await Register(true);
    }

    private async Task<StatusModel<ConfirmModel>> Register(bool isPhoneNumberProvided)
    {
        RegisterModel registerModel = new()
        {
            IsPhoneNumberEntrySupported = true,
            IsPhoneNumberProvided = isPhoneNumberProvided,
            Email = Email,
            PhoneNumber = PhoneNumber,
            PhoneNumberRegionCode = PhoneNumberRegionCode
        };

        // State is updated only on success; after a failure the token and flags from any earlier
        // successful call remain.
        var response = await PostAsync<ConfirmModel>(Urls.Account_Register, registerModel);
        if (response.Success)
        {
            // The server decides the confirmation channel, which may differ from the one the user
            // entered.
            IsPhoneConfirmation = response.Data.IsPhoneConfirmation;
            InstallationToken = response.Data.InstallationToken;
            IsSecondaryContactNeeded = response.Data.IsSecondaryContactNeeded;
        }

        return response;
    }

    /// <summary>
    /// Validates security code, emailed or SMS in case of default account
    /// </summary>
    /// <param name="securityCode"></param>
    /// <returns></returns>
    public async Task<bool> Confirm(string securityCode)
    {
        // A security code that is null or empty is still posted; the server decides whether it is
        // valid.
        var confirmModel = new ConfirmModel()
        {
            InstallationToken = InstallationToken,
            IsPhoneConfirmation = IsPhoneConfirmation,
            SecurityCode = securityCode,
            ContactPreference = this.ContactPreference,
            LeadSource = this.LeadSource
        };
        var response = await PostAsync<StatusModel>(Urls.Account_Confirm, confirmModel);

        // Only the success flag is returned; any message is left for the caller to read from the
        // service.
        return response.Success;
    }
}
