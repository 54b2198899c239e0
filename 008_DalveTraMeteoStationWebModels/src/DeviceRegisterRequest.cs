/*
 * Carries a name and a sharing flag for registering a device; sharing defaults to true.
 */
namespace DalveTra.MeteoStation.Web.Models
{
	public class DeviceRegisterRequest
	{
		public string Name { get; set; }
		public bool IsShared { get; set; } = true;
	}
}
