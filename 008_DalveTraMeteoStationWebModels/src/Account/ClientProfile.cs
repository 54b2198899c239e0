/*
 * Client account record: an integer ClientID and free-text contact strings, with no behaviour of
 * its own.
 */
namespace DalveTra.MeteoStation.Web.Models.Account
{
	public class ClientProfile
	{
		public int ClientID { get; set; }
		public string Name { get; set; }
		public string Email { get; set; }
		public string Phone { get; set; }
		public string Union { get; set; }
	}
}
