/*
 * One chart series: key, label, colour, area and forecast flags, chart type text and points.
 * values may be a lazy sequence that is enumerated again on each read.
 */
using System.Collections.Generic;

namespace DalveTra.MeteoStation.Web.Models.Chart
{
	public class DataStream
	{
		public string key { get; set; }
		public string label { get; set; }
		public string color { get; set; }
		public bool area { get; set; }
		public bool hasForecast { get; set; }
		public string chartType { get; set; }
		public IEnumerable<DataPoint> values { get; set; }
	}
}
