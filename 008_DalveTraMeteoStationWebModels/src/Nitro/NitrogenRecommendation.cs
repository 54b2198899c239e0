/*
 * Holds one nitrogen recommendation: when and where it was made, an optional location track, its
 * value, development stage, minimum yield, fertilizer and message. The static helper picks the
 * newest recommendation with a non-empty track and reduces that track through
 * Location.GetDistinctOrCrossLike.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalveTra.MeteoStation.Web.Models.Nitro
{
    using DalveTra.MeteoStation.Web.Models.Enum;

    public class NitrogenRecommendation
    {
        public int? FieldID { get; set; }
        public string RequestID { get; set; }
        public int? ID { get; set; }
        public string Type { get; set; }
        public Location Location { get; set; }
        public IEnumerable<Location> Track { get; set; }
        public DateTimeOffset Timestamp { get; set; }
        public double? Value { get; set; }
        public byte? DevelopmentStage { get; set; }
        public double? MinimumYield { get; set; }
        public FertilizerDefinition Fertilizer { get; set; }
        public string Message { get; set; }

        public static IEnumerable<Location> GetLatestProbeTrackOrCrossLike(IEnumerable<NitrogenRecommendation> recommendations)
        {
            if (recommendations != null && recommendations.Any())
            {
                // Newer recommendations without a track are skipped. If none has a track, or the
                // input is null or empty, the method returns null rather than an empty sequence.
                var recommendation = recommendations.OrderByDescending(x => x.Timestamp).FirstOrDefault(x => x.Track?.Any() == true);
                if (recommendation != null)
                {
                    return Location.GetDistinctOrCrossLike(recommendation.Track);
                }
            }
            return null;
        }
    }
}
