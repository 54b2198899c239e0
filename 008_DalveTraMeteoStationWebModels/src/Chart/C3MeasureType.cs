/*
 * Name, type and unit strings for a measure, as held in C3DataStream.MeasureTypes.
 */
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Web.Models.Chart
{
	public class C3MeasureType
	{
		public string name { get; set; }
		public string type { get; set; }
		public string unit { get; set; }
	}
}
