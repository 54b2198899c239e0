/*
 * Collects data for one probe on a field: an ownership flag, the fertilized field, recommendation
 * details, device, alarm events, date-keyed uptake conditions, recommendations and applications,
 * business years keyed by integer, statistics and owner contact fields.
 */
using System;
using System.Collections.Generic;

namespace DalveTra.MeteoStation.Web.Models.Nitro
{
    using DalveTra.MeteoStation.Web.Models.Enum;

    public class FieldProbeSummary
    {
        public int ID { get; set; }
        public bool IsOwn { get; set; }

        public FertilizedField Field { get; set; }
        public NitrogenRecommendationDetails Recommendation { get; set; }
        public DeviceModel Device { get; set; }
        public List<DalveTra.MeteoStation.Web.Models.Alarm.BasicEvent> Messages { get; set; }
        public Dictionary<DateTimeOffset, AlertLevel> NitrogenUptakeConditions { get; set; }

        public Dictionary<int, FertilizedField> BusinessYears { get; set; }
        /// <summary>
        /// Recommendations has nullable values while Applications does not, so a date can hold a
        /// recommendation entry with no value.
        /// </summary>
        public Dictionary<DateTimeOffset, double?> Recommendations { get; set; }
        public Dictionary<DateTimeOffset, double> Applications { get; set; }
        public AgroStatistics Statistics { get; set; }
        public string OwnerEmail { get; set; }
        public string OwnerPhone { get; set; }
    }
}
