/*
 * Presents a probe location as a map marker whose text and position depend on a chosen point in
 * time. UpdateAsOf sets that time and notifies listeners. ActiveRecommendation then picks the
 * newest nitrogen recommendation at or before that time, and Name, Snippet, IsPending and Location
 * are all derived from that pick. Until UpdateAsOf is first called, no recommendation is active.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Collections.Generic;
using DalveTra.MeteoStation.Web.Models;
using Location = DalveTra.MeteoStation.Web.Models.Location;
using DalveTra.MeteoStation.Web.Models.Nitro;
using DalveTra.MeteoStation.Mobile.Models.Probe;
using static DalveTra.MeteoStation.Mobile.Models.Probe.ProbeMeasureModel;

namespace DalveTra.MeteoStation.Mobile.UI.Nitro.Map
{
	public class ProbeMarker : UI.Map.IMapMarker, INotifyPropertyChanged
	{
		/// <summary>
		/// Shown as the snippet when an accessible probe has no recommendation at or before AsOf.
		/// </summary>
		const string noMeasurementValue = @"-";

		public event PropertyChangedEventHandler PropertyChanged;

		public ProbeLocation ProbeLocation { get; private set; }

		public DateTimeOffset? AsOf { get; private set; }

		public ProbeMarker(ProbeLocation location)
		{
			ProbeLocation = location;

			// The ID comes from the probe location when its field has an ID; otherwise it is the
			// request ID of the first recommendation, which is null when the list is null or
			// empty.
			if (location.Field.ID.HasValue)
			{
				ID = ProbeLocation.ID.ToString();
			}
			else
			{
				ID = location.Recommendations?.FirstOrDefault()?.RequestID;
			}
		}

		public string TemporaryID { get; set; }

		public string ID { get; }

		public string Name
		{
			get
			{
				return IsPending ? "\uF021" : GetFieldTitle(ProbeLocation.Field);
			}
		}

		public string Title => Name;

		public string Snippet
		{
			get
			{
				if (IsPending)
				{
					return "\uF021";
				}
				else if (IsAccessible)
				{
					var activeRecommendation = ActiveRecommendation;

					// A recommendation is turned into a measure model only to read its display
					// text.
					return activeRecommendation != null ? FromRecommendation(activeRecommendation).ValueText : noMeasurementValue;

				}
				else
				{
					return string.Empty;
				}
			}
		}

		public bool IsPending
		{
			get
			{
				if (IsAccessible)
				{
					var activeRecommendation = ActiveRecommendation;

					if (activeRecommendation != null)
					{
						return IsPendingRecommendation(activeRecommendation);
					}
				}

				return false;
			}
		}

		public Location Location
		{
			get
			{
				// Falls back to the first recommendation in list order that has a location, so the
				// marker keeps a position even when no recommendation is active.
				var location = ActiveRecommendation?.Location;

				if (location == null)
				{
					var lastRecommendationWithLocation = ProbeLocation.Recommendations?.FirstOrDefault(x => x.Location != null);

					if (lastRecommendationWithLocation == null)
						return null;

					location = lastRecommendationWithLocation.Location;
				}

				return location;
			}
		}

		public NitrogenRecommendation ActiveRecommendation
		{
			get
			{
				// Sorted newest first, so the first timestamp not after AsOf wins: timestamps at
				// days 1, 5 and 9 with AsOf at day 6 pick day 5. While AsOf is null the comparison
				// is false for every item, giving null.
				return ProbeLocation.
					Recommendations?.
					OrderByDescending(x => x.Timestamp).
					FirstOrDefault(x => x.Timestamp <= AsOf);
			}
		}

		public bool IsActive => true;

		public IEnumerable<string> FlagProperties => Enumerable.Empty<string>();

		public bool AllowDrag => false;

		public UI.Map.MarkerAnchor Anchor => UI.Map.MarkerAnchor.Default;

		/// <summary>
		/// Two markers with the same snippet text produce the same cache key.
		/// </summary>
		public string CacheKey => Snippet;

		public bool IsAccessible => ProbeLocation.IsAccessible;

		public void UpdateAsOf(DateTimeOffset dateTime)
		{
			AsOf = dateTime;
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Location)));
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Snippet)));
		}
	}
}
