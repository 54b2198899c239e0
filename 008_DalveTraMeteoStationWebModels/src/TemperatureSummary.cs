using System.Collections.Generic;
using System.Linq;

namespace DalveTra.MeteoStation.Web.Models
{
    /// <summary>
    /// Temperature sums and thresholds used for crop growth.
    /// </summary>
    public class TemperatureSummary
    {
        #region Ctor

        public TemperatureSummary()
        {

        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <param name="summary"></param>
        public TemperatureSummary(TemperatureSummary summary)
        {
            // Scalar values and the date are copied directly.
            this.TemperatureThreshold = summary.TemperatureThreshold;
            this.ChillThreshold = summary.ChillThreshold;
            this.VegetationStartDate = summary.VegetationStartDate;
            this.SumSinceVegetation = summary.SumSinceVegetation;
            this.ActiveSumSinceSeeding = summary.ActiveSumSinceSeeding;
            this.EffectiveSumSinceSeeding = summary.EffectiveSumSinceSeeding;

            // Each list is copied into a new array so the clone's collection differs from the
            // source's, though the entries inside are shared; null lists stay null.
            if (summary.GrowingDegreeDays != null)
                this.GrowingDegreeDays = summary.GrowingDegreeDays.ToArray();

            if (summary.ChillHours != null)
                this.ChillHours = summary.ChillHours.ToArray();

            if (summary.Since != null)
                this.Since = summary.Since.ToArray();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Configured threshold temperature.
        /// </summary>
        public decimal TemperatureThreshold { get; set; }

        /// <summary>
        /// Configured threshold temperature for chilling hours.
        /// </summary>
        public decimal ChillThreshold { get; set; }

        /// <summary>
        /// Configured vegetation start date (MM-dd) or null
        /// </summary>
        public System.DateTime? VegetationStartDate { get; set; }

        /// <summary>
        /// Growing degree days since vegetation start date
        /// </summary>
        public decimal? SumSinceVegetation { get; set; }

        /// <summary>
        /// Growing degree days since seeding (active)
        /// </summary>
        public decimal ActiveSumSinceSeeding { get; set; }

        /// <summary>
        /// Growing degree days since seeding (effective)
        /// </summary>
        public decimal EffectiveSumSinceSeeding { get; set; }

        /// <summary>
        /// Configured days and average temperature values
        /// </summary>
        public IEnumerable<KeyValueModel<System.DateTime, decimal>> GrowingDegreeDays { get; set; }

        /// <summary>
        /// Configured days and accumulated chilling hour values.
        /// </summary>
        public IEnumerable<KeyValueModel<System.DateTime, decimal>> ChillHours { get; set; }

        /// <summary>
        /// Configured temperature sums from configured date to now.
        /// </summary>
        public IEnumerable<KeyValueModel<System.DateTime, decimal>> Since { get; set; }

        #endregion
    }
}
