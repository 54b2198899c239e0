/*
 * Pairs an alarm's Settings with its events and a pending flag. DeviceAlarmSummary holds only a
 * nullable pending count.
 */
using System.Collections.Generic;

namespace DalveTra.MeteoStation.Web.Models.Alarm
{
	public class DeviceAlarm
	{
		public Settings Settings { get; set; }
		public IEnumerable<Event> Events { get; set; }
		public bool IsPendingAttendance { get; set; }
	}

	public class DeviceAlarmSummary
	{
		public int? PendingCount { get; set; }
	}
}
