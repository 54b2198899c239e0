namespace DalveTra.MeteoStation.Web.Models.Settings
{
    /// <summary>
    /// Data object representing application user contact preferences.
    /// </summary>
    public class ContactPreferenceModel
    {
        #region Properties

        /// <summary>
        /// While registering the user may provide a optional email address
        /// for us to get in contact if necessary.
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// International formatted phone number
        /// </summary>
        public string PhoneNumber { get; set; }

        /// <summary>
        /// Parts of the phone number kept apart from the full number.
        /// </summary>
        public string PhoneNumberRegionCode { get; set; }

        public string PhoneNumberCountryCode { get; set; }

        public string PhoneNumberNationalNumber { get; set; }

        /// <summary>
        /// User may chose to disabled technical support, either way we will always contact the user
        /// if neccessary.
        /// </summary>
        public bool IsTechnicalSupportRequested { get; set; }

        /// <summary>
        /// User may chose to disabled product info, either way we will always contact the user
        /// if neccessary.
        /// </summary>
        public bool IsProductInformationRequested { get; set; }

        #endregion
    }
}
