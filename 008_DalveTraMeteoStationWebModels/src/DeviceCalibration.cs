/*
 * Holds a device's sensor calibration: per-port depth dictionaries for soil and water sensors,
 * hydrostatic level descriptors and free-text depth tags. SoilAreas turns the tags into soil
 * layers. It parses a leading number from each tag, sorts the layers by depth and gives each one
 * the thickness between it and the layer above. GetSoilAreasOrDefault then fills ports 0 to 3, so
 * callers get four entries even when there is no calibration.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Web.Models
{
    public class DeviceCalibration
    {
        public Dictionary<int, decimal?> SoilMoistureDepths { get; set; }
        public Dictionary<int, decimal?> SoilTemperatureDepths { get; set; }
        public Dictionary<int, decimal?> SoilSalinityDepths { get; set; }
        public Dictionary<int, decimal?> SoilWaterContentDepths { get; set; }

        /// <summary>
        /// The layers are built anew on every read. With tags {0: "10cm", 1: "30cm", 2: "60"}, the
        /// depths 10, 30 and 60 give heights 10, 20 and 30, with the first measured from 0. A tag
        /// without a leading number is dropped, and the next layer is then measured from the last
        /// parsed depth. A null tag dictionary gives an empty result.
        /// </summary>
        public Dictionary<int, SoilArea> SoilAreas
        {
            get
            {
                if (this.SoilWaterContentTags != null)
                {
                    var areas = this.SoilWaterContentTags
                        .Select(x => SoilArea.FromTag(x.Key, x.Value))
                        .Where(x => x != null)
                        .OrderBy(x => x.Depth)
                        .ToArray();
                    decimal previousDepth = 0;
                    foreach (var area in areas)
                    {
                        area.Height = area.Depth - previousDepth;
                        previousDepth = area.Depth;
                    }
                    return areas.ToDictionary(x => x.Port, x => x);
                }
                return new Dictionary<int, SoilArea>();
            }
        }

        /// <summary>
        /// Accepts a null calibration. Ports outside 0 to 3 are left out. A port without a parsed
        /// area gets a new SoilArea with Height 10 and Depth 0.
        /// </summary>
        public static Dictionary<int, SoilArea> GetSoilAreasOrDefault(DeviceCalibration deviceCalibration)
        {
            var soilAreas = deviceCalibration?.SoilAreas;
            return Enumerable.Range(0, 4).ToDictionary(x => x, x => soilAreas?.Where(z => z.Key == x).Select(z => z.Value).FirstOrDefault() ?? new SoilArea { Port = x, Height = 10 });
        }

        /// <summary>
        /// Depth from port: soil_wc_1
        /// </summary>
        public Dictionary<int, string> SoilWaterContentTags { get; set; }

        [Obsolete]
        public decimal? SoilMoisture_1_Depth { get; set; }
        [Obsolete]
        public decimal? SoilMoisture_2_Depth { get; set; }
        [Obsolete]
        public decimal? SoilMoisture_3_Depth { get; set; }

        [Obsolete]
        public decimal? SoilTemperature_1_Depth { get; set; }
        [Obsolete]
        public decimal? SoilTemperature_2_Depth { get; set; }
        [Obsolete]
        public decimal? SoilTemperature_3_Depth { get; set; }

        /// <summary>
        /// Nivel freatico
        /// </summary>
        public Dictionary<int, HydrostaticLevelDescriptor> HydrostaticLevels { get; set; }

        /// <summary>
        /// Temperatura del agua
        /// </summary>
        public Dictionary<int, decimal?> WaterTemperatureDepths { get; set; }

        /// <summary>
        /// Profundidad de salida del sensor Sentek
        /// </summary>
        public decimal? SentekDepth { get; set; }

        [Obsolete]
        public string LeafWetnessSensorManufacturer { get; set; }
        [Obsolete]
        public string WindSpeedSensorManufacturer { get; set; }

        public class SoilArea
        {
            public int Port { get; set; }
            public decimal Depth { get; set; }
            public decimal Height { get; set; }

            /// <summary>
            /// Returns null when the tag has no leading number, and SoilAreas filters such results
            /// out.
            /// </summary>
            public static SoilArea FromTag(int port, string tag)
            {
                var depth = FromTag(tag);
                if (depth != null)
                {
                    return new SoilArea
                    {
                        Port = port,
                        Depth = depth.Value,
                    };
                }
                return null;
            }

            /// <summary>
            /// Reads up to three leading digits, optionally followed by a dot or comma and up to
            /// three decimals, e.g. "20cm" gives 20. Either a dot or a comma is read as the decimal
            /// point, whatever the current culture.
            /// </summary>
            public static decimal? FromTag(string tag)
            {
                if (!string.IsNullOrWhiteSpace(tag))
                {
                    var match = DepthRegex.Match(tag);
                    if (match.Success)
                    {
                        // The comma becomes a dot before parsing with the invariant culture, so
                        // "12,5" gives 12.5.
                        if (decimal.TryParse(match.Value.Replace(',', '.'), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out decimal depth))
                        {
                            return depth;
                        }
                    }
                }
                return null;
            }

            /// <summary>
            /// The pattern is anchored at the start of the tag, so "1234" gives 123. "5." gives 5,
            /// because a decimal part needs at least one digit.
            /// </summary>
            private static readonly Regex DepthRegex = new Regex(@"^\d{1,3}([.,]{1}\d{1,3})?");
        }

        public class HydrostaticLevelDescriptor
        {
            public decimal? TopArea { get; set; }
            public decimal? BottomArea { get; set; }
            public decimal? Height { get; set; }
            public decimal? Offset { get; set; }
            public string Tag { get; set; }
        }
    }
}
