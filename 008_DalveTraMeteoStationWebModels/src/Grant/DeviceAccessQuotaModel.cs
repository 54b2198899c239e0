/*
 * Pairs a device with its recipients keyed by integer ID and its used and maximum counts.
 */
namespace DalveTra.MeteoStation.Web.Models.Grant {
    using System.Collections.Generic;

    public class DeviceAccessQuotaModel {
        public DeviceModel Device { get; set; }
        public Dictionary<int, string> Recipients { get; set; }
        public int UsedCount { get; set; }
        public int MaxCount { get; set; }
    }
}
