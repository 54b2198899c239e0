using System;

namespace DalveTra.MeteoStation.Web.Models.Settings
{
    /// <summary>
    /// Data object representing application user common settings.
    /// </summary>
    public class CommonSettingsModel
    {
        #region Properties

        /// <summary>
        /// Seeding date.
        /// </summary>
        public DateTimeOffset SeedingDate { get; set; }

        /// <summary>
        /// End of last growing season. 
        /// </summary>
        public DateTimeOffset EndOfLastGrowingSeasonDate { get; set; }

        #endregion
    }
}
