/*
 * Holds a network connection type, an access point, a user name and password, and a status event.
 */
using DalveTra.MeteoStation.Web.Models.Enum;
using DalveTra.MeteoStation.Web.Models.Alarm;

namespace DalveTra.MeteoStation.Web.Models
{
	public class NetworkConnectionSettings
	{
		public NetworkConnectionType ConnectionType { get; set; }

		public string AccessPoint { get; set; }
		public string UserName { get; set; }
		public string PassWord { get; set; }

		public BasicEvent Status { get; set; }
	}
}
