/*
 * Data for a confirmation step: the installation token and security code, whether confirmation
 * goes by phone or email, whether another contact is needed, and hints grouped under string keys.
 */
using System.Collections.Generic;
using DalveTra.MeteoStation.Web.Models.Alarm;
using DalveTra.MeteoStation.Web.Models.Settings;


namespace DalveTra.MeteoStation.Web.Models.Account
{
	public class ConfirmModel
	{
		public string InstallationToken { get; set; }
		public string SecurityCode { get; set; }
		public bool IsPhoneConfirmation { get; set; }	// Si no, es e-mail
		public bool IsSecondaryContactNeeded { get; set; }	// Si se necesita el otro
		public ContactPreferenceModel ContactPreference { get; set; }
		public string LeadSource { get; set; }
		public string SecurityCodeLabel { get; set; }
		public IEnumerable<Grouping<string, BasicEvent>> Hints { get; set; }
	}
}
