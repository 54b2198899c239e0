/*
 * Bundles a device array with its groups, the Supervises id array, and the measure types and
 * measurement selector that apply to them.
 */
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Web.Models
{
	public class DevicesModel
	{
		public DeviceModel[] Items { get; set; }
		public DeviceGroupModel[] Groups { get; set; }
		public int[] Supervises { get; set; }

		public MeasureType? MeasureTypes { get; set; }
		public Feature? MeasurementSelector { get; set; }

	}
}
