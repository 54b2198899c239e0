/*
 * Records a nitrogen uptake value and remaining amount at an optional date, with an optional
 * source and meta text.
 */
using System;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Web.Models.Nitro
{
    public class NitrogenUptake
    {
        public NitrogenUptake(DateTime? date = null, decimal? value = null, decimal? remaining = null)
        {
            this.Date = date;
            this.Value = value;
            this.Remaining = remaining;
        }

        public DateTime? Date { get; set; }
        public decimal? Value { get; set; }
        public decimal? Remaining { get; set; }
        public NitrogenObservationSource? Source { get; set; }
        public string Meta { get; set; }

        /// <summary>
        /// Relabels a non-UTC date as UTC without shifting the clock value: a local 08:00 stays
        /// 08:00 but is now marked UTC. A null date is left alone, and the same instance is
        /// returned for chaining.
        /// </summary>
        public NitrogenUptake SpecifyUtc()
        {
            if (this.Date.HasValue)
            {
                if (this.Date.Value.Kind != DateTimeKind.Utc)
                {
                    this.Date = DateTime.SpecifyKind(this.Date.Value, DateTimeKind.Utc);
                }
            }

            return this;
        }
    }
}
