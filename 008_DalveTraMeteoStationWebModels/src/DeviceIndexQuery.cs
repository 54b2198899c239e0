/*
 * Holds the filters for a device listing: an access filter, sensors, measure types and IDs.
 * FromMeasureTypes can turn a MeasureType flag set into the matching SensorIdentifier array.
 */
using System;
using System.Linq;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Web.Models
{
    public class DeviceIndexQuery
    {
        public DeviceAccessFilter Access { get; set; }
        public SensorIdentifier[] Sensors { get; set; }
        public MeasureType? MeasureTypes { get; set; }
        public int[] ID { get; set; }

        /// <summary>
        /// Null input gives null. Otherwise each MeasureType member whose bits are all set in the
        /// argument becomes a SensorIdentifier. A combined member therefore appears whenever all of
        /// its bits are present, and a member equal to zero would always pass HasFlag.
        /// </summary>
        public static SensorIdentifier[] FromMeasureTypes(MeasureType? measureTypes)
        {
            if (!measureTypes.HasValue)
            {
                return null;
            }
            return System.Enum.GetValues(typeof(MeasureType))
                .Cast<MeasureType>()
                .Where(x => measureTypes.Value.HasFlag(x))
                .Select(x => new SensorIdentifier(x))
                .ToArray();
        }
    }
}
