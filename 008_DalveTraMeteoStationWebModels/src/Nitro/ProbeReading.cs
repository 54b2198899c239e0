/*
 * One probe reading: optional battery, chlorophyll and temperature values with a timestamp and
 * location.
 */
using System;

namespace DalveTra.MeteoStation.Web.Models.Nitro
{
    public class ProbeReading
    {
        public double? Battery { get; set; }
        public double? Chlorophyll { get; set; }
        public double? Temperature { get; set; }
        public DateTimeOffset? Timestamp { get; set; }
        public Location Location { get; set; }
    }
}
