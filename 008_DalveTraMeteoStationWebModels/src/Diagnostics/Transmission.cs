/*
 * Holds transmission diagnostics: the highest quality value, RSSI readings keyed by timestamp, and
 * summary events.
 */
namespace DalveTra.MeteoStation.Web.Models.Diagnostics {
    using System;
    using System.Collections.Generic;
    using DalveTra.MeteoStation.Web.Models.Alarm;
    using DalveTra.MeteoStation.Web.Models.Enum;

    public class Transmission {
        public int MaxQuality { get; set; }
        public Dictionary<DateTimeOffset, Rssi> RSSI { get; set; }
        public IEnumerable<BasicEvent> Summaries { get; set; }

        /// <summary>
        /// One RSSI reading; the alert level, quality and capacity may each be missing.
        /// </summary>
        public class Rssi {
            public AlertLevel? Alert { get; set; }
            public int? Quality { get; set; }
            public int? Capacity { get; set; }
        }
    }
}
