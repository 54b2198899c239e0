/*
 * Extends a recommendation with probe readings and a source ID string.
 */
using System.Collections.Generic;

namespace DalveTra.MeteoStation.Web.Models.Nitro
{
    public class NitrogenRecommendationDetails : NitrogenRecommendation
    {
        public IEnumerable<ProbeReading> Readings { get; set; }
        public string SourceID { get; set; }
    }
}
