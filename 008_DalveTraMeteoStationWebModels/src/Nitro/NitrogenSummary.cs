/*
 * Holds date-keyed nitrogen series for uptake conditions, uptake, remaining amount,
 * recommendations and applications, all with nullable values.
 */
using System;
using System.Collections.Generic;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Web.Models.Nitro
{
    public class NitrogenSummary
    {
        public NitrogenSummary()
        {
        }

        /// <summary>
        /// Copies only the five dictionary references, so both summaries share the same
        /// dictionaries and an edit through either shows in both. A null summary throws
        /// NullReferenceException.
        /// </summary>
        public NitrogenSummary(NitrogenSummary summary)
        {
            this.UptakeConditions = summary.UptakeConditions;
            this.Uptake = summary.Uptake;
            this.Remaining = summary.Remaining;
            this.Recommendations = summary.Recommendations;
            this.Applications = summary.Applications;
        }

        public Dictionary<DateTimeOffset, AlertLevel?> UptakeConditions { get; set; }
        public Dictionary<DateTimeOffset, decimal?> Uptake { get; set; }
        public Dictionary<DateTimeOffset, decimal?> Remaining { get; set; }
        public Dictionary<DateTimeOffset, decimal?> Recommendations { get; set; }
        public Dictionary<DateTimeOffset, decimal?> Applications { get; set; }
    }
}
