/*
 * Wraps forecast items with the provider that supplied them, an optional timestamp and an optional
 * expiry time.
 */
using System;
using System.Collections.Generic;

namespace DalveTra.MeteoStation.Web.Models
{
	public class ForecastResult
	{
		public IEnumerable<MeasureInfoModel> Items { get; set; }
		public ForecastServiceOption Provider { get; set; }
		public DateTime? Timestamp { get; set; }
		public DateTime? Expires { get; set; }
	}
}
