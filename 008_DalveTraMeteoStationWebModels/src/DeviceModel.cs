/*
 * Holds a device's identity, access flags, positions, latest reading and related alarm and
 * forecast data, and adds extensions that fit a map box around a set of devices.
 * GetOwnOrDefaultBounds narrows the set to owned devices when any exist and passes it to
 * GetBounds. GetBounds falls back to the fixed default box when no device has a last position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalveTra.MeteoStation.Web.Models.Alarm;
using DalveTra.MeteoStation.Web.Models.Chart;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Web.Models
{
	public class DeviceModel
	{
		public string TemporaryID { get; set; }

		public int ID { get; set; }
		public string SerialText { get; set; }
		public string SerialHex { get; set; }
		public DateTime? Installed { get; set; }

		public string OwnershipName { get; set; }
		public string ListItemTitle => OwnershipName;

		public bool IsAccessible { get; set; }
		/// <summary>
		/// True only while the latest reading's time plus 24 hours is later than the current UTC
		/// time; with no latest data the device counts as inactive.
		/// </summary>
		public bool IsActive { get => LatestData != null ? LatestData.Time.AddHours(24) > DateTimeOffset.UtcNow : false; }
		public bool IsOwned { get; set; }
		public GrantType? GrantType { get; set; }
		public bool IsSupervised { get; set; }
		public bool IsSuspended { get; set; }
		public bool IsExportAllowed { get; set; }
		public bool IsAlarmAllowed { get; set; }
		public bool IsRemoteControlAllowed { get; set; }

		public string SupportEmail { get; set; }
		public string SupportPhone { get; set; }

		public DevicePosition FirstPosition { get; set; }
		public DevicePosition LastPosition { get; set; }

		public MeasureInfoModel LatestData { get; set; }
		public Dictionary<string, C3DataPointDefinition.RegionDefinition[]> ValueRegionDefinitions { get; set; }
		public DeviceCalibration LastCalibration { get; set; }

		public MeasureType? MeasureTypes { get; set; }
		public MeasureType? MeasureTypesLimited { get; set; }


		public DeviceAlarmSummary Alarm { get; set; }

		public ForecastSummary Forecast { get; set; }
		public ForecastCatalog ForecastCatalog { get; set; }
	}

	/// <summary>
	/// Device model extensions.
	/// </summary>
	public static class EDeviceModel
	{
		/// <summary>
		/// Takes the minimum and maximum latitude and longitude over devices that have a last
		/// position, as the south-west and north-east corners. A null or position-less set yields
		/// the default box. Point must be non-null for every device with a position, and each Min
		/// and Max enumerates the sequence again. Example: devices at (45.1, 14.2) and (46.0, 13.8)
		/// give south-west (45.1, 13.8) and north-east (46.0, 14.2).
		/// </summary>
		public static LocationBounds GetBounds(this IEnumerable<DeviceModel> devices)
		{
			var defaultBounds = LocationBounds.Default();
			var swLocation = defaultBounds.SouthWest;
			var neLocation = defaultBounds.NorthEast;
						
			if(devices != null)
			{
				if(devices.Any(x => x.LastPosition != null))
				{
					swLocation = new Location
					{
						Latitude = devices.Where(x => x.LastPosition != null).Min(x => x.LastPosition.Point.Latitude),
						Longitude = devices.Where(x => x.LastPosition != null).Min(x => x.LastPosition.Point.Longitude)
					};

					neLocation = new Location
					{
						Latitude = devices.Where(x => x.LastPosition != null).Max(x => x.LastPosition.Point.Latitude),
						Longitude = devices.Where(x => x.LastPosition != null).Max(x => x.LastPosition.Point.Longitude)
					};
				}
			}

			return new LocationBounds(swLocation, neLocation);
		}

		/// <summary>
		/// devices must not be null here, because Any is called on it before GetBounds can apply
		/// its null check.
		/// </summary>
		public static LocationBounds GetOwnOrDefaultBounds(this IEnumerable<DeviceModel> devices)
		{
			if(devices.Any(x => x.IsOwned))
			{
				return devices.Where(x => x.IsOwned).GetBounds();
			}

			return devices.GetBounds();
		}
	}
}
