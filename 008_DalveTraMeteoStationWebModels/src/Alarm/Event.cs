/*
 * Full alarm event with an integer ID, a source string, a required timestamp and AlertLevel, its
 * measurements and a message.
 */
using System;
using System.Linq.Expressions;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Web.Models.Alarm
{
	public class Event
	{
		public int ID { get; set; }
		/// <summary>
		/// Nullable, so an event can exist without a trigger reference, while ID falls back to 0
		/// when unset.
		/// </summary>
		public int? TriggerID { get; set; }
		public string SourceID { get; set; }
		public DateTimeOffset Timestamp { get; set; }
		public AlertLevel Level { get; set; }
		public MeasureInfoModel Measurements { get; set; }
		public string Message { get; set; }
		public bool IsPendingAttendance { get; set; }	// Alerta de alto nivel sin confirmar
	}
}
