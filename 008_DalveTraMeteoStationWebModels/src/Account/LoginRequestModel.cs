/*
 * Login request that carries only the installation token.
 */
using DalveTra.MeteoStation.Web.Models.Settings;

namespace DalveTra.MeteoStation.Web.Models.Account
{
	public class LoginRequestModel
	{
		public string InstallationToken { get; set; }
	}
}
