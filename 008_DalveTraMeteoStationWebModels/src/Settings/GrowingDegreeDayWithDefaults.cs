/*
 * Extends growing degree day settings with a separate Defaults instance and looks up per-crop
 * default temperature limits in it, keyed by the crop type's integer value.
 */
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Web.Models.Settings
{
    /// <summary>
    /// Growing degree day settings with writeable defaults.
    /// </summary>
    public class GrowingDegreeDayWithDefaults : GrowingDegreeDay
    {
        #region Properties
        /// <summary>
        /// Gets writeable defaults.
        /// </summary>
        public GrowingDegreeDay Defaults { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Returns DefaultMaximum when Defaults, its Crops map, the crop's entry or that entry's
        /// Max is missing.
        /// </summary>
        public decimal GetDefaultMaximum(CropType cropType)
        {
            decimal? maximum = null;

            if (this.Defaults?.Crops != null)
                if (this.Defaults.Crops.TryGetValue((int)cropType, out GrowingDegreeDay.Range range))
                    maximum = range?.Max;

            return maximum ?? DefaultMaximum;
        }

        /// <summary>
        /// Same lookup as GetDefaultMaximum, but reads Min and falls back to DefaultMinimum.
        /// </summary>
        public decimal GetDefaultMinimum(CropType cropType)
        {
            decimal? minimum = null;

            if (this.Defaults?.Crops != null)
                if (this.Defaults.Crops.TryGetValue((int)cropType, out GrowingDegreeDay.Range range))
                    minimum = range?.Min;

            return minimum ?? DefaultMinimum;
        }

        #endregion
    }
}
