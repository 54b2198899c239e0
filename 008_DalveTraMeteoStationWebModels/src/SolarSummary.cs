/*
 * Holds a series of timestamped sunshine-duration values, with a copy constructor.
 */
using System.Collections.Generic;

namespace DalveTra.MeteoStation.Web.Models
{
    public class SolarSummary
    {
        #region Ctor

        public SolarSummary()
        {

        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <param name="summary"></param>
        public SolarSummary(SolarSummary summary)
        {
            // Only the reference is assigned, so the clone and its source share the same sequence.
            this.SunshineDuration = summary.SunshineDuration;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Current sunshine duration in seconds.
        /// </summary>
        public IEnumerable<KeyValueModel<System.DateTime, decimal>> SunshineDuration { get; set; }

        #endregion

    }
}
