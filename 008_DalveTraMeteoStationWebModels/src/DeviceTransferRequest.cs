/*
 * Carries the single email address used in a device transfer request.
 */
namespace DalveTra.MeteoStation.Web.Models
{
	public class DeviceTransferRequest
	{
		public string Email { get; set; }
	}
}
