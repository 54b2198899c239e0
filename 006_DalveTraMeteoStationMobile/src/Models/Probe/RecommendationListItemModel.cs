/*
 * Wraps one probe location as a list entry for the nitrogen recommendation in effect at a chosen
 * moment. The constructor copies the location's field, picks the latest recommendation not after
 * that moment and derives the probe measure from it, while display properties read the field on
 * demand.
 */
using System;
using System.Linq;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Nitro;

namespace DalveTra.MeteoStation.Mobile.Models.Probe
{
    public class RecommendationListItemModel
    {
        public string RequestID { get; set; }

        public int ID { get; private set; }    

        public FertilizedField Field { get; private set; }
        
        public NitrogenRecommendation Recommendation { get; private set; }

        public DateTimeOffset AsOf { get; private set; }

        public string Title => ProbeMeasureModel.GetFieldTitle(Field);

        public string Variety => Field?.CropVariety?.LocalizedName;

        public string Name => Field?.Name;

        /// <summary>
        /// Re-reads the user's area unit on each get and converts from square meters, rounding to
        /// one decimal away from zero, so 2.25 shows as "2.3" plus the unit symbol; a null
        /// conversion shows 0.
        /// </summary>
        public string Area
        {
            get
            {
                var unit = Services.UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings.AreaUnit;
                
                var area = AreaModel.FromSquareMeters(Field?.Area, unit);

                return string.Join(" ", Math.Round(area?.Value ?? 0, 1, MidpointRounding.AwayFromZero), AreaModel.GetSymbol(unit));
            }
        }

        public ProbeMeasureModel ProbeMeasure { get; private set; }

        public RecommendationListItemModel()
        {
        }

        public RecommendationListItemModel(ProbeLocation probeLocation, DateTimeOffset asOf)
        {
            ID = probeLocation.ID;
            
            Field = probeLocation.Field;

            // With timestamps at hours 8, 12 and 16 and asOf at hour 13, the hour-12 entry is
            // chosen; if none qualifies, the result is null.
            Recommendation = probeLocation.Recommendations
                .OrderBy(x => x.Timestamp)
                .Where(x => x.Timestamp <= asOf)
                .LastOrDefault();

            // Without a recommendation, ProbeMeasure stays null.
            if (Recommendation is not null)
            {
                ProbeMeasure = ProbeMeasureModel.FromRecommendation(Recommendation);
            }

            AsOf = asOf;
        }
    }
}
