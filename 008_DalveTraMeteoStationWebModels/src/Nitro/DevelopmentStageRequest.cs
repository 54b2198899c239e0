using System;
using System.Collections.Generic;

namespace DalveTra.MeteoStation.Web.Models.Nitro
{
    /// <summary>
    /// Input for estimating the crop development stage of a field.
    /// </summary>
    public class DevelopmentStageRequest
    {
        /// <summary>
        /// Current session identification.
        /// </summary>
        public string SessionID { get; set; }

        /// <summary>
        /// Identification key that are used in Nitro service to give reference and specificity to the request (for optional event bounding)
        /// </summary>
        public int? ProbeID { get; set; }

        /// <summary>
        /// Field identification number.
        /// </summary>
        public int? FieldID { get; set; }

        /// <summary>
        /// Path of probe and interpolated measured locations.
        /// </summary>
        public IEnumerable<Location> Path { get; set; }

        /// <summary>
        /// Crop variety. Assigns type and provides growing season lenght.
        /// </summary>
        public CropVarietyDefinition Variety { get; set; }

        /// <summary>
        /// Seeding date.
        /// </summary>
        public DateTime? SeedingDate { get; set; }

        /// <summary>
        /// Every member starts null.
        /// </summary>
        public DevelopmentStageRequest()
        {
        }
    }
}
