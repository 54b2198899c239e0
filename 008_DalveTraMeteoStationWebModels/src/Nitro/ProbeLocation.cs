/*
 * Models a probe on a fertilized field with its recommendations, fertilizer applications and
 * uptake records, and offers per-day and as-of filters over them. The EProbeLocation extensions
 * work on sets of probes: a bounding box from last locations, the newest activity time across
 * applications and recommendations, and a contour from the most recently seeded business year.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalveTra.MeteoStation.Web.Models.Nitro
{
    public class ProbeLocation
    {
        public int ID { get; set; }
        public bool IsAccessible { get; set; }
        public bool IsOwn { get; set; }
        public bool IsVirtual { get; set; }

        public FertilizedField Field { get; set; }

        public Dictionary<int, FertilizedField> BusinessYears { get; set; }

        public IEnumerable<NitrogenRecommendation> Recommendations { get; set; }
        public IEnumerable<FertilizerApplication> Applications { get; set; }
        public IEnumerable<NitrogenUptake> Uptake { get; set; }

        public Location VirtualLocation { get; set; }
        /// <summary>
        /// Falls back to VirtualLocation both when there is no recommendation and when the newest
        /// one has a null Location.
        /// </summary>
        public Location LastLocation => this.LastRecommendation?.Location ?? this.VirtualLocation;

        public NitrogenRecommendation LastRecommendation
        {
            // Sorts on every read. OrderBy is stable, so among equal timestamps the entry that
            // comes later in the original order is returned.
            get => this.Recommendations?.OrderBy(x => x.Timestamp)?.LastOrDefault();
        }

        public FertilizerApplication LastApplication
        {
            get => this.Applications?.OrderBy(x => x.Date)?.LastOrDefault();
        }

        public IEnumerable<NitrogenRecommendation> RecommendationsOn(DateTime date)
        {
            if (this.Recommendations == null)
            {
                return System.Linq.Enumerable.Empty<NitrogenRecommendation>();
            }

            // The window runs from midnight of date's day up to, but not including, the next
            // midnight, so 15:30 still selects the whole day.
            var dateStart = date.Date;
            var dateEnd = dateStart.AddDays(1);
            return this.Recommendations.Where(x => dateStart <= x.Timestamp && x.Timestamp < dateEnd);
        }

        public IEnumerable<FertilizerApplication> ApplicationsOn(DateTime date)
        {
            if (this.Applications == null)
            {
                return System.Linq.Enumerable.Empty<FertilizerApplication>();
            }

            // Uses exact equality including time of day, unlike RecommendationsOn and UptakeOn: an
            // application at 10:00 is missed when date is midnight.
            return this.Applications.Where(x => x.Date == date);
        }

        public IEnumerable<NitrogenUptake> UptakeOn(DateTime date)
        {
            if (this.Uptake == null)
            {
                return System.Linq.Enumerable.Empty<NitrogenUptake>();
            }

            var dateStart = date.Date;
            var dateEnd = dateStart.AddDays(1);
            // Records with a null Date never match, because lifted comparisons against null are
            // false.
            return this.Uptake?.Where(x => dateStart <= x.Date && x.Date < dateEnd);
        }

        public IEnumerable<FertilizerApplication> ApplicationsAsOf(DateTime date)
        {
            if (this.Applications == null)
            {
                return System.Linq.Enumerable.Empty<FertilizerApplication>();
            }

            return this.Applications.Where(x => x.Date <= date);
        }

        public IEnumerable<NitrogenRecommendation> RecommendationsAsOf(DateTime date)
        {
            if (this.Recommendations == null)
            {
                return System.Linq.Enumerable.Empty<NitrogenRecommendation>();
            }

            // Includes recommendations made exactly at the date; the DateTime is read in local time.
            return this.Recommendations.Where(x => x.Timestamp <= date);
        }

        public bool HasRecentActivity(DateTime sinceDate)
        {
            // The application is consulted only when there is no recommendation at all. The
            // recommendation time is cut to its day, but the application date is used as is. With
            // neither, comparing null gives false, and activity exactly at sinceDate does not
            // count.
            DateTime? lastActivity = this.LastRecommendation?.Timestamp.Date ?? this.LastApplication?.Date;
            return lastActivity > sinceDate;
        }
    }

    public static class EProbeLocation
    {
        /// <summary>
        /// Corners change from LocationBounds.Default() only when some probe has a LastLocation.
        /// Minima and maxima are taken per axis, so probes at (10, 20) and (12, 18) give southwest
        /// (10, 18) and northeast (12, 20).
        /// </summary>
        public static LocationBounds GetBounds(this IEnumerable<ProbeLocation> probes)
        {
            var defaultBounds = LocationBounds.Default();

            Location southWest = defaultBounds.SouthWest, northEast = defaultBounds.NorthEast;
            if(probes != null)
            {
                if(probes.Any(x => x.LastLocation != null))
                {
                    southWest = new Location
                    {
                        Latitude = probes.Where(x => x.LastLocation != null).Min(x => x.LastLocation.Latitude),
                        Longitude = probes.Where(x => x.LastLocation != null).Min(x => x.LastLocation.Longitude),
                    };
                    northEast = new Location
                    {
                        Latitude = probes.Where(x => x.LastLocation != null).Max(x => x.LastLocation.Latitude),
                        Longitude = probes.Where(x => x.LastLocation != null).Max(x => x.LastLocation.Longitude),
                    };
                }
            }

            return new LocationBounds(southWest, northEast);
        }

        public static LocationBounds GetOwnOrDefaultBounds(this IEnumerable<ProbeLocation> probes)
        {
            // Accessible probes take precedence when any exist, even if none of them has a
            // location; a null probes argument throws here, unlike GetBounds.
            return probes.Any(x => x.IsAccessible) ? probes.Where(x => x.IsAccessible).GetBounds() : probes.GetBounds();
        }

        /// <summary>
        /// Returns the later of the newest application Date and the newest recommendation Timestamp
        /// converted to local time, or whichever one exists; null when neither exists. An
        /// application at 09:00 and a recommendation at 11:00 local give 11:00.
        /// </summary>
        public static DateTime? LatestTimestamp(this IEnumerable<ProbeLocation> locations)
        {
            var applications = locations
                .Where(x => x.Applications != null)
                .SelectMany(x => x.Applications)
                .OrderByDescending(x => x.Date);
            var recommendations = locations
               .Where(x => x.Recommendations != null)
               .SelectMany(x => x.Recommendations)
               .OrderByDescending(x => x.Timestamp);


            if (applications.Any() || recommendations.Any())
            {
                DateTime? applicationsDate = applications.FirstOrDefault()?.Date;
                var recommendation = recommendations.FirstOrDefault();
                DateTime? recommendationsDate = recommendation?.Timestamp.LocalDateTime;

                return applicationsDate.HasValue && recommendationsDate.HasValue
                    ? applicationsDate > recommendationsDate ? applicationsDate : recommendationsDate
                    : applicationsDate ?? recommendationsDate;
            }
            return null;
        }

        /// <summary>
        /// Returns the first contour of the latest-seeded business year whose first contour has
        /// points; null if BusinessYears is null or no year qualifies.
        /// </summary>
        public static IEnumerable<Location> GetSuggestedBounds(this ProbeLocation location)
        {
            return location.BusinessYears?.OrderByDescending(x => x.Value.SeedingDate)?
                .Where(x => x.Value.Contours?.FirstOrDefault()?.Any() ?? false)?
                .Select(x => x.Value.Contours?.FirstOrDefault())?
                .FirstOrDefault();
        }

    }
}
