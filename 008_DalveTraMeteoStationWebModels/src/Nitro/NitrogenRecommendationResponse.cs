/*
 * Extends a recommendation with integer-keyed business years and updated probe recommendations;
 * GetBusinessYear passes the date lookup to FertilizedField.GetBusinessYear.
 */
using System;
using System.Collections.Generic;

namespace DalveTra.MeteoStation.Web.Models.Nitro
{
    public class NitrogenRecommendationResponse : NitrogenRecommendation
    {
        public Dictionary<int, FertilizedField> BusinessYears { get; set; }
        public IEnumerable<NitrogenRecommendation> UpdatedProbes { get; set; }

        public FertilizedField GetBusinessYear(DateTime date)
        {
            return FertilizedField.GetBusinessYear(this.BusinessYears, date);
        }
    }
}
