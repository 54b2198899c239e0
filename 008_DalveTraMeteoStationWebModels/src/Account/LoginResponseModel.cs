/*
 * Login reply that carries the session token returned to the client.
 */
namespace DalveTra.MeteoStation.Web.Models.Account
{
	public class LoginResponseModel
	{
		public string SessionToken { get; set; }
	}
}
