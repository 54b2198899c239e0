/*
 * Carries three precipitation values as strings: yesterday, today and a three-hour span.
 */
namespace DalveTra.MeteoStation.Web.Models
{
	public class DevicePrecipitation
	{
		public string Yesterday { get; set; }
		public string Today { get; set; }
		public string ThreeHours { get; set; }
	}
}
