/*
 * Pairs forecast info items with an optional as-of time.
 */
using System;

namespace DalveTra.MeteoStation.Web.Models
{
	/// <summary>
	/// Forecast summary.
	/// </summary>
	public class ForecastSummary
	{
		public DateTime? AsOf { get; set; }
		public ForecastInfoModel[] Items { get; set; }
	}
}
