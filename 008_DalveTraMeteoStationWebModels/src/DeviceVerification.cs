/*
 * Pairs a device's serial text with a PIN for verification.
 */
namespace DalveTra.MeteoStation.Web.Models
{
	public class DeviceVerification
	{
		public string SerialText { get; set; }
		public string PIN { get; set; }
	}
}
