/*
 * Lighter event record than Event. Every field is optional, Timestamp and Level included, and it
 * carries a Uri instead of IDs.
 */
using System;
using System.Linq.Expressions;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Web.Models.Alarm
{
	public class BasicEvent
	{
		public string Type { get; set; }
		public DateTimeOffset? Timestamp { get; set; }
		public AlertLevel? Level { get; set; }
		public string Message { get; set; }
		public string Uri { get; set; }
	}
}
