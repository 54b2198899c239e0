using System;
using System.Linq;
using System.Collections.Generic;

namespace DalveTra.MeteoStation.Web.Models.Nitro
{
    /// <summary>
    /// One fertilizer application, and a combined total of nitrogen.
    /// </summary>
    public class FertilizerApplication
    {
        public int? ID { get; set; }

        /// <summary>
        /// Date of fertilizer application.
        /// </summary>
        public DateTime? Date { get; set; }

        /// <summary>
        /// Amount of product, volumetric amount in kilograms per square meter or liters per square meter.
        /// </summary>
        public Double Rate { get; set; }

        /// <summary>
        /// Cultivation Area Power–the amount of fertilizer [kg/ha] divided by cultivation area[ha].
        /// </summary>
        public Double Area { get; set; }

        /// <summary>
        /// Fertilizer type applicated (if specified)
        /// </summary>
        public FertilizerDefinition Fertilizer { get; set; }

        /// <summary>
        /// Identification key that are used in Nitro service to give reference and specificity to the request (for optional event bounding)
        /// </summary>
        public int? ProbeID { get; set; }

        /// <summary>
        /// Direct calculation of the Nitrogen content [kg/ha]. 
        /// Globally renown as x [N%]*y [kg/ha] = z [kg/ha] for pure Nitrogen, indicated by N value in the registers. 
        /// The idea is to equal non-compatible fertilizer values to this one benchmark.
        /// </summary>
        public double NitrogenRate => this.Rate * (this.Fertilizer?.NitrogenPercent ?? 0d) / 100d;

        /// <summary>
        /// Returns null when the input is null or empty. Otherwise it returns a single pure
        /// nitrogen entry whose Rate is the total nitrogen and whose Date is the latest date given;
        /// null dates are ignored, so that Date is null only when every entry has none. Area and ID
        /// stay unset.
        /// </summary>
        public static FertilizerApplication SumNitrogen(IEnumerable<FertilizerApplication> applications)
        {
            if ((applications != null) && applications.Any())
            {
                // Because Fertilizer is FertilizerDefinition.Nitrogen, the summed value stays
                // readable through NitrogenRate.
                return new FertilizerApplication
                {
                    Date = applications.Max(x => x.Date),
                    Rate = applications.Select(x => x.NitrogenRate).Sum(),
                    Fertilizer = FertilizerDefinition.Nitrogen
                };
            }

            return null;
        }
    }
}
