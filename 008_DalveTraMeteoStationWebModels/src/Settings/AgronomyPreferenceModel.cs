namespace DalveTra.MeteoStation.Web.Models.Settings
{
    /// <summary>
    /// Data object representing application user agronomy preferences.
    /// </summary>
    public class AgronomyPreferenceModel
    {
        #region Properties

        /// <summary>
        /// UTC date time range.
        /// </summary>
        public DateTimeRange Range { get; set; }

        #endregion
    }
}
