using System;

namespace DalveTra.MeteoStation.Web.Models
{
	/// <summary>
	/// Device position model.
	/// </summary>
	public class DevicePosition
	{
		/// <summary>
		/// Position identifier.
		/// </summary>
		public int ID { get; set; }

		/// <summary>
		/// Timestamp when position registered.
		/// </summary>
		public DateTime Registered { get; set; }

		/// <summary>
		/// Geographical coordinates.
		/// </summary>
		public Location Point { get; set; }

		/// <summary>
		/// Altitude in meters.
		/// </summary>
		public decimal? Altitude { get; set; }

		/// <summary>
		/// Position name.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Device zone points.
		/// </summary>
		public Location[] DeviceZonePoints { get; set; }

		/// <summary>
		/// Local time zone offset in minutes.
		/// </summary>
		public int LocalTimeZoneOffset { get; set; }
	}

	/// <summary>
	/// Device position request.
	/// </summary>
	public class DevicePositionRequest
	{
		/// <summary>
		/// Location point coordinates.
		/// </summary>
		public Location Location { get; set; }

		/// <summary>
		/// Position name defied by ownership side.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Time zone identifier.
		/// </summary>
		public string TimeZoneId { get; set; }

		/// <summary>
		/// Time zone serialized.
		/// </summary>
		public string TimeZoneSerialized { get; set; }

		/// <summary>
		/// Position data is visible for all network members.
		/// </summary>
		public bool IsShared { get; set; } = true;
	}
}
