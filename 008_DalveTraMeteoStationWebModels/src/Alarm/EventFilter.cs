/*
 * Event query bounds: device and template identifier arrays plus an optional From/To time window.
 */
using System;

namespace DalveTra.MeteoStation.Web.Models.Alarm
{
	public class EventFilter
	{
		public string[] Devices { get; set; }
		public string[] Templates { get; set; }
		public DateTimeOffset? From { get; set; }
		public DateTimeOffset? To { get; set; }
	}
}
