/*
 * Describes one sensor reading by its identity fields (measure type, port, trait, aggregation span
 * and method) and its content (unit and decimal value), and formats and rounds that value. The
 * static RoundValue picks a decimal precision from the measure type and, for hydrostatic level,
 * from a unit code. It then rounds half away from zero unless the aggregation method is Ignore.
 * Round applies that to the instance's own value. CloneIdentity copies only the identity, so a
 * caller can attach a new value through WithValue, which sets Value and returns the same instance.
 */
using System;
using System.Collections.Generic;

namespace DalveTra.MeteoStation.Web.Models
{
    using DalveTra.MeteoStation.Web.Models.Enum;

    /// <summary>
    /// A unified measurement model for sensors
    /// </summary>
    public class SensorMeasureModel
    {
        #region Identity Models

        /// <summary>
        /// The measure type
        /// </summary>
        public MeasureType MeasureType { get; set; }

        /// <summary>
        /// The device port
        /// </summary>
        public int? Port { get; set; }

        /// <summary>
        /// Optional trait if many times of the same measure
        /// </summary>
        public string Trait { get; set; }

        /// <summary>
        /// <value>null</value> means Instantaneous
        /// </summary>
        public AggregationTimeSpan? Aggregation { get; set; }

        /// <summary>
        /// Method for aggregation
        /// <seealso cref="Aggregation"/>
        /// </summary>
        public AggregationMethod AggregationMethod { get; set; }

        #endregion

        #region Content Models

        /// <summary>
        /// The measurement value unit
        /// </summary>
        public string Unit { get; set; }

        /// <summary>
        /// The measurement value
        /// </summary>
        public decimal Value { get; set; }

        /// <summary>
        /// SensorValueViewModel formatted as {0:0.} {1}
        /// </summary>
        public string ShortValue
        {
            // SolarEnergy keeps two decimals, while every other type is rounded to a whole number
            // by the 0. format, e.g. 12.6 with unit "°C" gives "13 °C".
            get
            {
                if (MeasureType == MeasureType.SolarEnergy)
                {
                    return string.Format("{0:0.00} {1}", Value, Unit);
                }
                return string.Format("{0:0.} {1}", Value, Unit);
            }
        }
        /// <summary>
        /// SensorValueViewModel formatted as {0:0.} {1}
        /// <seealso cref="ShortValue"/>
        /// </summary>
        public string ShortestValue
        {
            get
            {
                // Only these temperature-like types keep a unit, and only its first character,
                // placed right after the number, e.g. 21.4 with unit "°C" gives "21°"; a null or
                // blank Unit falls through to the bare number below.
                if (MeasureType == MeasureType.AirTemperature
               || MeasureType == MeasureType.DewPoint
                || MeasureType == MeasureType.HeatIndex
                || MeasureType == MeasureType.RadiantTemperature
               || MeasureType == MeasureType.WetBulb
                || MeasureType == MeasureType.WetBulbDepression
                || MeasureType == MeasureType.WaterTemperature
                || MeasureType == MeasureType.EarthTemperature
                )
                {
                    if (!string.IsNullOrWhiteSpace(Unit))
                        return string.Format("{0:0.}{1}", Value, Unit[0]);
                }

                // replace cases 0.00
                if (MeasureType == MeasureType.SolarEnergy)
                {
                    // SolarEnergy is shown with two decimals and no unit; all other types give the
                    // whole number alone.
                    return string.Format("{0:0.00}", Value);
                }
                return string.Format("{0:0.}", Value);
            }
        }

        /// <summary>
        /// Set measurement value
        /// </summary>
        public SensorMeasureModel WithValue(decimal value)
        {
            // Returns this rather than a copy, so calls chain, e.g.
            // CloneIdentity(item).WithValue(5m).
            this.Value = value;
            return this;
        }

        /// <summary>
        /// Formatted as {0:0.##} {1}
        /// </summary>
        public override string ToString()
        {
            // Up to two decimals with trailing zeros dropped, e.g. 3.50 with unit mm gives "3.5
            // mm".
            return $"{this.Value:0.##} {this.Unit}";
        }

        /// <summary>
        /// Round measurement value to precision
        /// </summary>
        public void Round()
        {
            // Value is never null here, so RoundValue returns a value and .Value cannot throw; no
            // unit is passed, so for HydrostaticLevel the unit code falls back to 0.
            this.Value = SensorMeasureModel.RoundValue(value: this.Value, type: this.MeasureType, method: this.AggregationMethod).Value;
        }

        /// <summary>
        /// Round to precision
        /// </summary>
        /// <param name="value">Value</param>
        /// <param name="type">Type</param>
        /// <param name="unit">Hydrostatic level unit</param>
        /// <returns>Null if null</returns>
        public static decimal? RoundValue(decimal? value, MeasureType type, AggregationMethod? method = null, int? unit = null)
        {
            // Discards the precision output and forwards everything else to the overload below.
            return SensorMeasureModel.RoundValue(value: value, type: type, method: method, out _, unit: unit);
        }

        /// <summary>
        /// Round to precision
        /// </summary>
        /// <param name="value">Value</param>
        /// <param name="type">Type</param>
        /// <param name="unit">Hydrostatic level unit</param>
        /// <returns>Null if null</returns>
        public static decimal? RoundValue(decimal? value, MeasureType type, AggregationMethod? method, out int precision, int? unit = null)
        {
            // Precision is set before the null check so the out parameter is assigned on every
            // path; a null value comes back null with precision 0.
            precision = 0;

            if (!value.HasValue)
                return value;

            // Any measure type not named in this switch keeps precision 0 and is rounded to a
            // whole number.
            switch (type)
            {
                case MeasureType.BatteryVoltage:
                case MeasureType.SolarPanelVoltage:
                case MeasureType.WindDirection:
                case MeasureType.LeafWetness:
                case MeasureType.AirHumidity:
                case MeasureType.AirTemperature:
                case MeasureType.WindSpeed:
                case MeasureType.EarthHumidity:
                case MeasureType.EarthTemperature:
                case MeasureType.Lightness:
                case MeasureType.SoilWaterContent:
                case MeasureType.DewPoint:
                case MeasureType.ParticulateMatterConcentration:
                case MeasureType.ParticulateMatterSize:
                case MeasureType.ChemicalSubstranceConcentration:
                case MeasureType.WetBulb:
                case MeasureType.WetBulbDepression:
                case MeasureType.WaterTemperature:
                case MeasureType.RadiantTemperature:
                case MeasureType.HeatIndex:
                    // One decimal, e.g. air temperature 21.45 becomes 21.5 with AwayFromZero.
                    precision = 1;
                    break;

                case MeasureType.Precipitation:
                case MeasureType.Evapotranspiration:
                case MeasureType.PrecipitationIntensity:
                case MeasureType.SunshineDuration:
                    // Two decimals, e.g. precipitation 0.125 becomes 0.13.
                    precision = 2;
                    break;

                case MeasureType.HydrostaticLevel:
                    // A null unit is read as code 0 before the cast, and any code not matched
                    // below gets three decimals.
                    switch ((HydrostaticLevelUnit)unit.GetValueOrDefault())
                    {
                        case HydrostaticLevelUnit.HeightMetre:
                            precision = 2;
                            break;
                        case HydrostaticLevelUnit.HeightDecimetre:
                            precision = 1;
                            break;
                        case HydrostaticLevelUnit.HeightCentimetre:
                        case HydrostaticLevelUnit.HeightMillimetre:
                        case HydrostaticLevelUnit.VolumeMetreCubic:
                            precision = 0;
                            break;
                        default:
                            precision = 3;
                            break;
                    }
                    break;

                // Three decimals, although ShortValue and ShortestValue print only two.
                case MeasureType.SolarEnergy:
                    precision = 3;
                    break;
            }

            // No aggregation method. The value is ready to be presented
            if (method.GetValueOrDefault() != AggregationMethod.Ignore)
                value = Math.Round(value.Value, precision, MidpointRounding.AwayFromZero);

            // A null method is compared as the enum's zero value; when the method is Ignore the
            // value is returned unrounded, but precision is still reported.
            return value;
        }

        /// <summary>
        /// Builds a new model with the five identity fields only; Unit stays null and Value 0, so
        /// the copy identifies the same series without duplicating the reading.
        /// </summary>
        public static SensorMeasureModel CloneIdentity(SensorMeasureModel item)
        {
            return new SensorMeasureModel
            {
                Aggregation = item.Aggregation,
                AggregationMethod = item.AggregationMethod,
                MeasureType = item.MeasureType,
                Port = item.Port,
                Trait = item.Trait
            };
        }

        #endregion
    }
}
