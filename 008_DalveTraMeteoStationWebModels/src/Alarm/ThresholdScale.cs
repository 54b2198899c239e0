/*
 * Threshold bands for one sensor. AbsoluteLow and AbsoluteHigh always hold a value, while the four
 * warning and critical limits are nullable and may be absent. NotifyWhenNormal is a separate flag.
 */
using System.Linq.Expressions;

namespace DalveTra.MeteoStation.Web.Models.Alarm
{
	public class ThresholdScale
	{
		public string Sensor { get; set; }
		public string Unit { get; set; }
		public string Meta { get; set; }
		public decimal AbsoluteLow { get; set; }
		public decimal? CriticalLow { get; set; }
		public decimal? WarningLow { get; set; }
		public decimal? WarningHigh { get; set; }
		public decimal? CriticalHigh { get; set; }
		public decimal AbsoluteHigh { get; set; }
		public bool NotifyWhenNormal { get; set; }
	}
}
