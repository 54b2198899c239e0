namespace DalveTra.MeteoStation.Web.Models.Account
{
	
	/// <summary>
	/// Registration input; which of phone number and e-mail is required depends on the two flags
	/// below.
	/// </summary>
	public class RegisterModel
	{
		// Si es Provisional, es SMS, sino, es eMail
		public bool IsPhoneNumberEntrySupported { get; set; }
		
		// Si no, utiliza eMail para verificar la pertenencia del dispositivo. Si estás aquí, seguro que lo es.
		public bool IsPhoneNumberProvided { get; set; }	
		
		// Necesario si IsPhoneNumberProvided y IsPhoneNumberEntrySupported
		public string UserName { get; set; }
		
		// Para verificar en caso de IsPhoneNumberProvided y IsPhoneNumberEntrySupported
		public string Email { get; set; }
		public string PhoneNumber { get; set; }
		public string PhoneNumberRegionCode { get; set; }
	}
}
