/*
 * Choices offered for filtering events: the devices and alarm settings available.
 */
using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Web.Models.Alarm
{
	public class EventFilterOptions
	{
		public DeviceModel[] Devices { get; set; }
		public Settings[] Alarms { get; set; }
	}
}
