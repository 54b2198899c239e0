using System;

namespace DalveTra.MeteoStation.Web.Models
{
    using DalveTra.MeteoStation.Web.Models.Enum;

    /// <summary>
    /// Identifies a device measurement from sensor measure model
    /// </summary>
    public class SensorIdentifier
    {
        #region Ctor

        /// <summary>.ctor</summary>
        public SensorIdentifier()
        {
        }

        /// <summary>.ctor</summary>
        public SensorIdentifier(MeasureType measureType)
        {
            this.MeasureType = measureType;
        }

        /// <summary>.ctor</summary>
        public SensorIdentifier(MeasureType measureType, int? port)
        {
            this.MeasureType = measureType;
            this.Port = port;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The measure type
        /// </summary>
        public MeasureType MeasureType { get; set; }

        /// <summary>
        /// The device port
        /// </summary>
        public int? Port { get; set; }

        /// <summary>
        /// <see cref="SensorMeasureModel.Trait"/> or <see cref="SensorMeasureModel.AggregationMethod"/>
        /// </summary>
        public string Meta { get; set; }

        /// <summary>
        /// One-based label for the port, for example port 0 gives "1." and no port gives an empty
        /// string.
        /// </summary>
        public string PortListingIndex
        {
            get { return SensorIdentifier.GetPortListingIndex(this.Port); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Identifier formatted as MeasureType:port
        /// </summary>
        public override string ToString()
        {
            // Port 3 of AirTemperature gives "AirTemperature:3"; a Meta of "max" then gives
            // "AirTemperature:3:max".
            string sensorId = this.Port.HasValue ?
                $"{this.MeasureType}:{this.Port.Value}" :
                $"{this.MeasureType}";

            if (!string.IsNullOrWhiteSpace(this.Meta))
                return sensorId + $":{this.Meta}";

            return sensorId;
        }

        /// <summary>
        /// Parse a Sensor Identifier valid <see cref="ToString"/>
        /// </summary>
        /// <param name="value">The sensor identifer as MeasureType:port</param>
        /// <returns>Sensor identifier</returns>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException"></exception>
        /// <exception cref="FormatException"></exception>
        /// <exception cref="OverflowException"></exception>
        public static SensorIdentifier Parse(string value)
        {
            // Parse reverses ToString, for example "AirTemperature:3:max" yields port 3 and Meta
            // "max".
            int? port = null;
            string meta = null;
            string[] parts = value.Split(new char[] { ':' });

            if (parts.Length > 1)
            {
                // With three or more parts the second part must be a port, so int.Parse throws if
                // it is not a number; parts past the third are dropped.
                if (parts.Length > 2)
                {
                    port = int.Parse(s: parts[1]);
                    meta = parts[2];
                }
                else
                {
                    // With two parts a number is read as a port and anything else as Meta, so a
                    // Meta made only of digits cannot round-trip without a port.
                    if (int.TryParse(s: parts[1], result: out int p))
                        port = p;
                    else      // No port, only meta
                        meta = parts[1];
                }
            }

            // Enum.Parse throws if the first part is not a MeasureType name, and Split throws
            // first on a null value.
            return new SensorIdentifier(measureType: (MeasureType)System.Enum.Parse(enumType: typeof(MeasureType), value: parts[0]), port: port)
            {
                Meta = meta
            };
        }

        /// <summary>
        /// Use Port index for labelling etc. 
        /// </summary>
        /// <param name="port">Device port</param>
        /// <returns>An empty string if port is null, else port + 1 followed by a dot</returns>
        public static string GetPortListingIndex(int? port)
        {
            if (!port.HasValue)
                return string.Empty;

            return string.Format("{0}.", (port.Value + 1));
        }

        #endregion

        #region Matches

        /// <summary>
        /// Identifier works for next sensor measure identifier filter
        /// </summary>
        /// <param name="measureType">Measure type</param>
        /// <param name="port">Port</param>
        /// <param name="trait">Measurement trait</param>
        /// <param name="aggregationMethod">Aggregation method</param>
        /// <returns>True if sets matches</returns>
        public bool Matches(MeasureType measureType, int? port = null, string trait = null, AggregationMethod? aggregationMethod = null)
        {
            // Meta matches when it equals either the trait or the method name; with neither given,
            // only a null Meta matches.
            return
                this.MeasureType == measureType
                && this.Port == port
                && (this.Meta == trait || this.Meta == aggregationMethod?.ToString());
        }

        /// <summary>
        /// Identifier works for sensor measure model
        /// </summary>
        /// <param name="sensorMeasureModel">The sensor measure model</param>
        /// <returns>True if sets matches</returns>
        public bool MatchesTrait(SensorMeasureModel sensorMeasureModel)
        {
            // Compares Meta with the model's Trait only; two nulls count as a match.
            return
                this.MeasureType == sensorMeasureModel.MeasureType
                && this.Port == sensorMeasureModel.Port
                && this.Meta == sensorMeasureModel.Trait;
        }

        /// <summary>
        /// Identifier works for sensor measure model
        /// </summary>
        /// <param name="sensorMeasureModel">The sensor measure model</param>
        /// <returns>True if sets matches</returns>
        public bool MatchesMethod(SensorMeasureModel sensorMeasureModel)
        {
            // AggregationMethod is never null here, so a null Meta never matches this check.
            return
                this.MeasureType == sensorMeasureModel.MeasureType
                && this.Port == sensorMeasureModel.Port
                && this.Meta == sensorMeasureModel.AggregationMethod.ToString();
        }

        #endregion
    }
}
