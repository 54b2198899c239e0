/*
 * Represents a latitude/longitude box by south-west and north-east corners, plus a center that
 * each constructor derives. Static factories build the box around a set of points or fall back to
 * a fixed default. Extend and Pan return new boxes, scaled about the center or shifted. Corners
 * and center can only be set inside the class.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace DalveTra.MeteoStation.Web.Models
{
	/// <summary>
	/// Range of latitude/longitude.
	/// </summary>
	public class LocationBounds
	{
		public Location Center { get; private set; }
		public Location NorthEast { get; private set; }
		public Location SouthWest { get; private set; }

		/// <summary>
		/// Center is the midpoint of the corners, e.g. corners (44, 12) and (46, 16) give center
		/// (45, 14). Both corners must be non-null.
		/// </summary>
		public LocationBounds(Location southwest, Location northeast)
		{
			SouthWest = southwest;
			NorthEast = northeast;

			Center = new Location
			{
				Latitude = (northeast.Latitude + southwest.Latitude) / 2,
				Longitude = (northeast.Longitude + southwest.Longitude) / 2
			};
		}

		/// <summary>
		/// Places each corner half a delta from the center, so center (45, 14) with the default
		/// deltas gives (44.995, 13.995) and (45.005, 14.005).
		/// </summary>
		public LocationBounds(Location center, decimal nsDelta = 0.01m, decimal ewDelta = 0.01m)
		{
			Center = center;

			var southwest = new Location
			{
				Latitude = Center.Latitude - nsDelta / 2,
				Longitude = Center.Longitude - ewDelta / 2
			};

			var northeast = new Location
			{
				Latitude = Center.Latitude + nsDelta / 2,
				Longitude = Center.Longitude + ewDelta / 2
			};

			SouthWest = southwest;
			NorthEast = northeast;
		}

		/// <summary>
		/// The fallback box spans latitude 30 to 60 and longitude -10 to 60, so its center is (45,
		/// 25).
		/// </summary>
		public static LocationBounds Default()
		{
			var southwest = new Location(30M, -10M);
			var northeast = new Location(60M, 60M);

			return new LocationBounds(southwest, northeast);
		}

		/// <summary>
		/// Returns a new instance with the same corners; for null or empty points these are the
		/// default box's corners.
		/// </summary>
		public static LocationBounds FromPointsOrDefault(IEnumerable<Location> points)
		{
			var bounds = FromPoints(points) ?? Default();

			return new LocationBounds(bounds.SouthWest, bounds.NorthEast);
		}

		public static LocationBounds FromPoints(IEnumerable<Location> points)
		{
			if(TryCreateFromPoints(points, out LocationBounds bounds))
			{
				return bounds;
			}

			return null;
		}

		/// <summary>
		/// Succeeds for any non-null, non-empty sequence. No point may be null, and each Min and
		/// Max enumerates the points again.
		/// </summary>
		public static bool TryCreateFromPoints(IEnumerable<Location> points, out LocationBounds bounds)
		{
			if (points != null && points.Any())
			{
				var swLocation = new Location
				{
					Latitude = points.Min(x => x.Latitude),
					Longitude = points.Min(x => x.Longitude)
				};

				var neLocation = new Location
				{
					Latitude = points.Max(x => x.Latitude),
					Longitude = points.Max(x => x.Longitude)
				};

				bounds = new LocationBounds(swLocation, neLocation);

				return true;
			}

			bounds = null;

			return false;
		}

		public decimal GetLngDelta()
		{
			return NorthEast.Longitude - SouthWest.Longitude;
		}

		public decimal GetLatDelta()
		{
			return NorthEast.Latitude - SouthWest.Latitude;
		}

		public bool HasZeroDimension()
		{
			// True when the box collapses to a line or a point, as it does for a single input
			// point.
			return GetLatDelta() == 0 || GetLngDelta() == 0;
		}

		/// <summary>
		/// Subtracts the projected angles of the two corners, so the result is not a difference in
		/// degrees.
		/// </summary>
		public decimal GetLatAngleDelta()
		{
			return (decimal)GetLatitudeAngle((double)NorthEast.Latitude) - (decimal)GetLatitudeAngle((double)SouthWest.Latitude);
		}

		private double GetLatitudeAngle(double latitude)
		{
			// See https://stackoverflow.com/a/14502177

			var sinLatitude = Math.Sin(latitude * Math.PI / 180.0);

			// The log term equals the Mercator y value. As latitude nears ±90 it grows without
			// bound, so clamping to ±π keeps it finite.
			var mercatorLatitude = Math.Max(Math.Min(Math.Log((1 + sinLatitude) / (1 - sinLatitude)) / 2, Math.PI), -Math.PI);

			return mercatorLatitude / 2;
		}

		/// <summary>
		/// Scales both deltas about the current center, so factor 2 on a 1° by 2° box gives 2° by
		/// 4°. A zero delta stays zero unless extendFromZeroDelta is set; it then starts from 0.002
		/// before scaling, so a single point with factor 5 becomes a 0.01° square.
		/// </summary>
		public LocationBounds Extend(decimal factor, bool extendFromZeroDelta = false)
		{
			var nsDelta = GetLatDelta();
			var ewDelta = GetLngDelta();

			if (extendFromZeroDelta)
			{
				if (nsDelta == 0)
					nsDelta = 0.002M;
				if (ewDelta == 0)
					ewDelta = 0.002M;
			}

			return new LocationBounds(Center, nsDelta * factor, ewDelta * factor);
		}

		/// <summary>
		/// Shifts both corners by the given amounts and returns a new box with a recomputed center.
		/// With neither delta given, the same instance is returned.
		/// </summary>
		public LocationBounds Pan(decimal? deltaLatitude = null, decimal? deltaLongitude = null)
		{
			if(deltaLatitude != null || deltaLongitude != null)
			{
				// Copies, so this instance's corners and Center stay as they are.
				var southwest = new Location(SouthWest);
				var northeast = new Location(NorthEast);

				if(deltaLatitude != null)
				{
					southwest.Latitude += deltaLatitude.Value;
					northeast.Latitude += deltaLatitude.Value;
				}

				if(deltaLongitude != null)
				{
					southwest.Longitude += deltaLongitude.Value;
					northeast.Longitude += deltaLongitude.Value;
				}

				return new LocationBounds(southwest, northeast);
			}

			return this;
		}

	}
}
