using DalveTra.MeteoStation.Web.Models.Alarm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DalveTra.MeteoStation.Web.Models.Nitro
{
    /// <summary>
    /// Estimated stage of a crop together with the labelled stages and ranges.
    /// </summary>
    public class DevelopmentStageResponse
    {
        /// <summary>
        /// Estimted crop type.
        /// </summary>
        public CropVarietyDefinition Variety { get; set; }

        /// <summary>
        /// Seeding date.
        /// </summary>
        public DateTime? SeedingDate { get; set; }

        /// <summary>
        /// (Actually calculated) development stage of the crop.
        /// </summary>
        public byte? Stage { get; set; }

        /// <summary>
        /// Messages (custom events) of occurrences.
        /// </summary>
        public IEnumerable<BasicEvent> Messages { get; set; }

        /// <summary>
        /// 0x18 to 0x31 is 24 to 49 in decimal, inclusive.
        /// </summary>
        public static readonly DevelopmentStageRange DefautOptimalRange = new DevelopmentStageRange(0x18, 0x31);

        /// <summary>
        /// Stage numbers in ascending order, starting at 0 and ending at 92.
        /// </summary>
        public static readonly IReadOnlyCollection<byte> DefaultStages = new ReadOnlyCollection<byte>(new List<byte>
        {
            0,
            9,
            21,
            24,
            27,
            30,
            34,
            37,
            41,
            51,
            61,
            71,
            73,
            83,
            92
        });

        /// <summary>
        /// Back to back ranges with no gaps, from 21 to 39: each Start is one more than the End
        /// before it.
        /// </summary>
        public static readonly IReadOnlyCollection<DevelopmentStageRange> DefaultRanges = new ReadOnlyCollection<DevelopmentStageRange>(new List<DevelopmentStageRange>
        {
            new DevelopmentStageRange(21, 23),
            new DevelopmentStageRange(24, 26),
            new DevelopmentStageRange(27, 29),
            new DevelopmentStageRange(30, 33),
            new DevelopmentStageRange(34, 36),
            new DevelopmentStageRange(37, 39)
        });

        /// <summary>
        /// Optimal ammonia measuring range.
        /// </summary>
        public DevelopmentStageRange OptimalRange { get; set; }

        /// <summary>
        /// Development stages numbered of Zadoks' scale.
        /// </summary>
        public Dictionary<byte, string> Stages { get; set; }

        /// <summary>
        /// Development stage repesented by intervals.
        /// </summary>
        public IEnumerable<DevelopmentStageRange> StageRanges { get; set; }
    }
}
