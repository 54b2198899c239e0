using System.Collections.Generic;
using System.Linq;

namespace DalveTra.MeteoStation.Web.Models
{
    /// <summary>
    /// Precipitation figures for one place, each paired with the date it refers to.
    /// </summary>
    public class PrecipitationSummary
    {
        #region Ctor

        public PrecipitationSummary()
        {

        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <param name="precipitation"></param>
        public PrecipitationSummary(PrecipitationSummary precipitation)
        {
            // The single key-value entries are copied by reference, so the clone shares them with
            // the source.
            this.Expected = precipitation.Expected;
            this.Last = precipitation.Last;
            this.SinceStartOfYear = precipitation.SinceStartOfYear;
            this.SinceSeeding = precipitation.SinceSeeding;

            // Each entry of Since is copied into a new array, so changing the clone's list leaves
            // the source alone; a null Since stays null.
            if (precipitation.Since != null)
                this.Since = precipitation.Since.Select(x => new KeyValueModel<System.DateTime, decimal>(x.Key, x.Value)).ToArray();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Expected future precipitation.
        /// </summary>
        public KeyValueModel<System.DateTime, decimal> Expected { get; set; }

        /// <summary>
        /// Last preciptation.
        /// </summary>
        public KeyValueModel<System.DateTime, decimal> Last { get; set; }

        /// <summary>
        /// Precipitation sum since start of year.
        /// </summary>
        public KeyValueModel<System.DateTime, decimal> SinceStartOfYear { get; set; }

        /// <summary>
        /// Precipitation sum since seeding date.
        /// </summary>
        public KeyValueModel<System.DateTime, decimal> SinceSeeding { get; set; }

        /// <summary>
        /// Current precipitation sums.
        /// </summary>
        public IEnumerable<KeyValueModel<System.DateTime, decimal>> Since { get; set; }
        #endregion
    }
}
