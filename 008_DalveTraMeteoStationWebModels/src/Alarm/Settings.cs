/*
 * Configuration of one alarm: identity, active flag and date window, daily and weekly schedules,
 * muting, repeat and broadcast flags, threshold scales, actions and aggregation intervals.
 * StartDate, EndDate and MutedUntil are nullable, and only MutedUntil has logic, in IsMutedAsOf.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Web.Models.Alarm
{
	public class Settings
	{
		public int ID { get; set; }
		public String TemplateID { get; set; }
		public String Name { get; set; }
		public String Image { get; set; }
		public bool IsEditable { get; set; }
		public bool IsActive { get; set; }
		public DateTimeOffset? StartDate { get; set; }
		public DateTimeOffset? EndDate { get; set; }
		public Dictionary<TimeSpan, int> DailySchedule { get; set; }
		public Dictionary<int, int> WeeklySchedule { get; set; }
		public DateTimeOffset? MutedUntil { get; set; }
		/// <summary>
		/// True only while asOf is strictly before MutedUntil, and false when MutedUntil is null.
		/// asOf converts implicitly to DateTimeOffset, using the local offset unless its Kind is
		/// Utc, and the comparison is on UTC instants. With MutedUntil at 10:00 +00:00, asOf 09:59
		/// UTC is muted and 10:00 UTC is not.
		/// </summary>
		public bool IsMutedAsOf(DateTime asOf)
		{
			return MutedUntil != null && asOf < (MutedUntil ?? new DateTimeOffset());
		}
		public bool CanRepeat { get; set; }
		public bool Repeat { get; set; }
		public bool Broadcast { get; set; }

		public IEnumerable<ThresholdScale> Thresholds { get; set; }
		public IEnumerable<Action> Actions { get; set; }
		public AggregationInterval? AggregationInterval { get; set; }
		public AggregationInterval? RepeatInterval { get; set; }
	}
}
