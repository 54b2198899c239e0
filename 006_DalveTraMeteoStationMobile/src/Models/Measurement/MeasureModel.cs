/*
 * Builds a display-ready view of one sensor reading for the mobile app. The constructor computes
 * every derived text and image name once, from the rounded value, measure type, unit, aggregation,
 * port, trait and optional device calibration. It fills them in dependency order: ValueSymbol
 * before ValueText, MeasureTypeText before the combined type texts, and CalibrationSetting and
 * AggregationText before Description and DescriptionWithUnit. The derived strings are stored
 * rather than recomputed, so setting Value, MeasureUnit or Trait afterwards does not refresh them.
 * Static factories turn device or measure-info data into lists of these models, resolving units
 * from user preferences and skipping light-intensity readings.
 */
using DalveTra.MeteoStation.Localization;
using DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.Utility;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Enum;
using DalveTra.MeteoStation.Web.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using WebModels = DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.Models.Measurement
{
    /// <summary>
    /// Value is nullable so a reading can be shown as absent. PropertyChanged is exposed for data
    /// binding.
    /// </summary>
    public class MeasureModel: IMeasureModel<decimal?>, INotifyPropertyChanged
    {
        #region Settings

        /// <summary>
        /// Without calibration, CalibrationSetting can only come from the drainage-tube trait.
        /// Every other case yields null.
        /// </summary>
        public MeasureModel(decimal value, MeasureType measureType, string measureUnit, AggregationTimeSpan? aggregation, AggregationMethod? aggregationMethod, int? port, string trait
        ): this(value, measureType, measureUnit, aggregation, aggregationMethod, port, trait, null) { }

        /// <summary>
        /// A non-null description replaces the computed Description outright. DescriptionWithUnit
        /// still appends the unit to it.
        /// </summary>
        public MeasureModel(decimal value, MeasureType measureType, string measureUnit, AggregationTimeSpan? aggregation, AggregationMethod? aggregationMethod, int? port, string trait, DeviceCalibration calibration, string description = null)
        {
            // RoundValue returns the rounded value and reports the precision it used through the
            // out parameter, which is stored in Precision below.
            this.Value = SensorMeasureModel.RoundValue(value, measureType, aggregationMethod, out var precision);
            // A soil moisture reading with no port, a zero value and an aggregation method equal
            // to the integer -1 is treated as having no value at all.
            if (measureType == MeasureType.SoilMoisture && port == null && value == 0 && aggregationMethod == (AggregationMethod)(-1))
            {
                this.Value = null;
            }

            this.Precision = precision;
            this.MeasureType = measureType;
            this.MeasureUnit = measureUnit;
            // MeasureUnitIfHasValue stays null when there is no value, letting a binding hide the
            // unit together with the missing number.
            if (this.Value != null) this.MeasureUnitIfHasValue = this.MeasureUnit;
            this.Aggregation = aggregation;
            this.AggregationMethod = aggregationMethod;
            this.SensorPort = port;
            this.Trait = trait;
            // The day image name is computed once here. For wind direction, Convert.ToInt32 rounds
            // to the nearest integer and "0#" pads to two digits, so a value of 7.4 gives
            // "w07.png". A wind direction without a value falls through to null.
            this.ImageSource = new Func<string>(() =>
            {
                if (this.MeasureType == MeasureType.WindDirection)
                {
                    if (this.Value != null) return $"w{Convert.ToInt32(this.Value.Value):0#}.png";
                }
                else if (this.MeasureType == MeasureType.DrainageTubeWater)
                {
                    // Dots in the trait become "p", so a trait "2.5" yields
                    // "DrainageTubeWater2p5.png" and the file name keeps a single extension dot.
                    if (!String.IsNullOrWhiteSpace(this.Trait)) return $"{this.MeasureType}{this.Trait.Replace(".", "p")}.png";
                    return $"{this.MeasureType}.png";
                }
                else if (this.MeasureType == MeasureType.ChemicalSubstrate)
                {
                    // A chemical substrate without a trait gets the generic "Unspecified.png"
                    // instead of a type-named image.
                    if (!String.IsNullOrWhiteSpace(this.Trait)) return $"{this.MeasureType}{this.Trait}.png";
                    return "Unspecified.png";
                }
                else
                    return $"{this.MeasureType}.png";
                return null;
            })();
            // The night variant adds an "n" suffix only for wind direction. Drainage tube and
            // chemical substrate use the plain type-named image here, unlike their trait-based day
            // images.
            this.ImageSourceNight = new Func<string>(() =>
            {
                if (this.MeasureType == MeasureType.WindDirection)
                {
                    if (this.Value != null) return $"w{Convert.ToInt32(this.Value.Value):0#}n.png";
                }
                else
                {
                    return $"{this.MeasureType}.png";
                }
                return null;
            })();
            // ValueSymbol is non-empty only for a wind direction with a value when the user's
            // preferred unit is not degrees. It then holds a localized cardinal-point name.
            this.ValueSymbol = new Func<string>(() =>
            {
                if (this.MeasureType == MeasureType.WindDirection)
                {
                    if (this.Value != null)
                    {
                        var measureUnitValue = MeasureUnits.GetMeasureUnitValue(this.MeasureType, UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings);

                        if (measureUnitValue != (int)MeasureUnitWindDirection.Degrees)
                        {
                            // Any non-degree unit other than CardinalPoints16 is handled as eight
                            // directions.
                            var eightDirections = measureUnitValue != (int)MeasureUnitWindDirection.CardinalPoints16;
                            var directionsCount = eightDirections ? 8 : 16;
                            var sector = (decimal)360 / directionsCount;

                            // The angle is divided by the sector width, rounded and wrapped. With
                            // 16 sectors of 22.5°, a value of 350 gives 15.56, which rounds to 16
                            // and wraps to 0. With 8 sectors of 45°, a value of 100 gives 2.22,
                            // which rounds to 2. Doubling it below turns that into index 4,
                            // because the 8-point mode uses the same table as the 16-point mode,
                            // landing on every other entry.
                            var unit = (byte)(Math.Round(this.Value.Value / sector, 0, MidpointRounding.AwayFromZero) % directionsCount);

                            if (eightDirections)
                                unit *= 2;

                            var cardinalWindDirection = ConvertDataService.CardinalWindDirections[unit];

                            var resourceKey = $"WindDirectionCardinal{cardinalWindDirection}";

                            // ResourceManager.GetString returns null for a missing key, and
                            // ValueText then falls back to the numeric value.
                            return Text.Measurement.ResourceManager.GetString(resourceKey);
                        }
                    }
                }
                return String.Empty;
            })();
            this.ValueText = new Func<string>(() =>
            {
                // A cardinal symbol takes priority over the number. The format "0.###" keeps at
                // most three decimals, so 12.3456 shows as "12.346" and 5.000 as "5".
                if (!String.IsNullOrWhiteSpace(this.ValueSymbol)) return this.ValueSymbol;
                if (this.Value != null) return this.Value.Value.ToString("0.###");
                return String.Empty;
            })();
            // Aggregation spans other than the four listed give an empty string, which Description
            // then filters out.
            this.AggregationText = new Func<string>(() =>
            {
                if (this.Aggregation != null)
                {
                    switch (this.Aggregation)
                    {
                        case AggregationTimeSpan.LastHour: return Text.Common.LastHour;
                        case AggregationTimeSpan.Last3Hours: return Text.Common.Last3Hours;
                        case AggregationTimeSpan.Today: return Text.Common.Today;
                        case AggregationTimeSpan.Yesterday: return Text.Common.Yesterday;
                    }
                }
                return String.Empty;
            })();
            // CalibrationSetting is resolved in this order: drainage-tube trait, hydrostatic tag,
            // single-port depth, then a depth range for aggregated readings. It returns null when
            // none applies.
            this.CalibrationSetting = new Func<string>(() =>
            {
                // Five is added to the deepest depth of a profile when a SentekDepth is set or at
                // least six depths are known.
                const int precisionOffset = 5;

                // A drainage tube with a trait is labelled with the trait plus "µ", ahead of any
                // calibration data.
                if (this.MeasureType == MeasureType.DrainageTubeWater && !String.IsNullOrWhiteSpace(this.Trait))
                    return $"{this.Trait}µ";
                if (calibration != null)
                {
                    decimal? depth;
                    if (this.MeasureType == MeasureType.HydrostaticLevel)
                    {
                        if (this.SensorPort != null)
                        {
                            WebModels.DeviceCalibration.HydrostaticLevelDescriptor descriptor = null;
                            // With a null HydrostaticLevels dictionary the null-conditional yields
                            // null, so the comparison with true fails and no tag is used. A
                            // hydrostatic reading without a tag falls through and ends up
                            // returning null.
                            if (calibration.HydrostaticLevels?.TryGetValue(this.SensorPort.Value, out descriptor) == true)
                            {
                                if (!String.IsNullOrWhiteSpace(descriptor?.Tag))
                                    return descriptor.Tag;
                            }
                        }
                    }
                    depth = null;
                    decimal? singleDepth = null;
                    // Only AggregationMethod.Unknown takes the per-port depth path. Any other
                    // method, including a null one, takes the profile-range branch.
                    if (this.AggregationMethod == AggregationMethod.Unknown)
                    {
                        if (this.MeasureType == MeasureType.SoilMoisture)
                        {
                            if (this.SensorPort != null)
                            {
                                if (calibration.SoilMoistureDepths?.TryGetValue(this.SensorPort.Value, out singleDepth) == true)
                                {
                                    depth = singleDepth;
                                }
                            }
                        }
                        else if (this.MeasureType == MeasureType.SoilTemperature)
                        {
                            if (this.SensorPort != null)
                            {
                                if (calibration.SoilTemperatureDepths?.TryGetValue(this.SensorPort.Value, out singleDepth) == true)
                                {
                                    depth = singleDepth;
                                }
                            }
                        }
                        else if (this.MeasureType == MeasureType.SoilSalinity)
                        {
                            if (this.SensorPort != null)
                            {
                                if (calibration.SoilSalinityDepths?.TryGetValue(this.SensorPort.Value, out singleDepth) == true)
                                {
                                    depth = singleDepth;
                                }
                            }
                        }
                        else if (this.MeasureType == MeasureType.SoilWaterContent)
                        {
                            if (this.SensorPort != null)
                            {
                                if (calibration.SoilWaterContentDepths?.TryGetValue(this.SensorPort.Value, out singleDepth) == true)
                                {
                                    depth = singleDepth;
                                }
                            }
                        }
                        if (depth != null)
                        {
                            // The single depth is rounded to a whole number, so 12.5 becomes 13
                            // and the text is "13" followed by the localized depth unit.
                            depth = Math.Round(depth.Value, 0, MidpointRounding.AwayFromZero);
                            return $"{depth.Value} {Common.DepthMeasureUnit}";
                        }
                    }
                    else
                    {
                        Dictionary<int, decimal?> depthDictionary = null;
                        Dictionary<int, string> tagDictionary = null;
                        if (this.MeasureType == MeasureType.SoilMoisture)
                        {
                            depthDictionary = calibration.SoilMoistureDepths;
                        }
                        else if (this.MeasureType == MeasureType.SoilTemperature)
                        {
                            depthDictionary = calibration.SoilTemperatureDepths;
                        }
                        else if (this.MeasureType == MeasureType.SoilSalinity)
                        {
                            depthDictionary = calibration.SoilSalinityDepths;
                        }
                        else if (this.MeasureType == MeasureType.SoilWaterContent)
                        {
                            // For soil water content, a set SentekDepth selects the depth
                            // dictionary. Otherwise the tags dictionary is taken, and its depths
                            // are then replaced by soil-area depths below.
                            if (calibration.SentekDepth != null)
                            {
                                depthDictionary = calibration.SoilWaterContentDepths;
                            }
                            else
                            {
                                tagDictionary = calibration.SoilWaterContentTags;
                            }
                        }
                        if (tagDictionary != null)
                        {
                            var soilAreas = calibration.SoilAreas;
                            // Soil-area depths are keyed like the areas themselves. With no areas,
                            // depthDictionary stays null and the method returns null.
                            if (soilAreas.Any())
                            {
                                depthDictionary = soilAreas.ToDictionary(x => x.Key, x => new decimal?(x.Value.Depth));
                            }
                        }
                        if (depthDictionary != null)
                        {
                            var depthValues = depthDictionary.Where(x => x.Value != null);

                            // The depths are sorted ascending and the last one is taken, giving
                            // the deepest known depth. An empty set gives null and skips the range
                            // text.
                            depth = depthValues.Select(x => x.Value).OrderBy(x => x.Value).LastOrDefault();
                            var countDepthValues = depthValues.Count();
                            if (depth != null && countDepthValues > 0)
                            {
                                // Six depths with a maximum of 55 give 60, and the text "0-60"
                                // plus the unit. Five depths with no SentekDepth stay at "0-55".
                                if (calibration?.SentekDepth != null || countDepthValues >= 6)
                                    depth += precisionOffset;
                                depth = Math.Round(depth.Value, 0, MidpointRounding.AwayFromZero);
                                return $"0-{depth.Value} {Common.DepthMeasureUnit}";
                            }
                        }
                    }
                }
                return null;
            })();
            this.MeasureTypeText = new Func<string>(() =>
            {
                // The trait only matters for chemical substrates, where it selects the substance
                // name.
                return TranslateMeasureTypeName(this.MeasureType, this.Trait);
            })();

            // The type name is followed by a space and the calibration setting when one exists,
            // for example "<type> 30 <depth unit>".
            this.MeasureTypeTextWithoutUnit = new Func<string>(() =>
            {
                var text = this.MeasureTypeText;
                if (!String.IsNullOrEmpty(this.CalibrationSetting))
                {
                    text += $" {this.CalibrationSetting}";
                }
                return text;
            })();

            this.MeasureTypeTextWithUnit = new Func<string>(() =>
            {
                var text = this.MeasureTypeTextWithoutUnit;
                // The unit is appended in parentheses only when it is not blank.
                if (!String.IsNullOrWhiteSpace(this.MeasureUnit))
                {
                    text += $" ({this.MeasureUnit})";
                }
                return text;
            })();

            this.Description = new Func<string>(() =>
            {
                // Precipitation readings never show a port index, because a null port is passed to
                // GetPortListingIndex.
                var port = this.MeasureType == MeasureType.Precipitation ? null : this.SensorPort;
                // A calibration setting replaces the port listing index when present. Blank parts
                // are dropped before joining with single spaces, so no double spaces appear.
                var items = new[] {
                    this.MeasureTypeText,
                    this.CalibrationSetting ?? SensorIdentifier.GetPortListingIndex(port),
                    this.AggregationText
                }.Where(x => !String.IsNullOrWhiteSpace(x)).ToArray();
                var text = String.Join(" ", items);
                // A description passed to the constructor wins even when the computed text is
                // non-empty.
                return description ?? text;
            })();
            this.DescriptionWithUnit = new Func<string>(() =>
            {
                return !String.IsNullOrWhiteSpace(this.MeasureUnit) ? $"{this.Description} ({this.MeasureUnit})" : this.Description;
            })();

            // DisplayValue captures ToString once, at construction, using the values of that
            // moment.
            this.DisplayValue = new Func<string>(() =>
            {
                return this.ToString();
            })();
        }
        #endregion

        #region Props
        public decimal? Value { get; set; }
        public MeasureType MeasureType { get; set; }
        public string MeasureUnit { get; set; }
        public string MeasureUnitIfHasValue { get; set; }
        public AggregationTimeSpan? Aggregation { get; set; }
        public AggregationMethod? AggregationMethod { get; set; }
        public int? SensorPort { get; set; }
        public string Trait { get; set; }
        public DateTime? Timestamp { get; set; }
        public string CalibrationSetting { get; set; }
        public int MeasureUnitType { get; set; }
        public IEnumerable<SensorIdentifier> CombineWithSensors { get; set; }
        public int Precision { get; private set; }
        #endregion

        #region Calculated Props
        /// <summary>
        /// These calculated properties are virtual, so a derived class can override the images and
        /// font.
        /// </summary>
        public virtual string ImageSource { get; private set; }
        public virtual string FontFamily { get; private set; }
        public virtual string ImageSourceNight { get; private set; }
        public string ValueText { get; private set; }
        public string ValueSymbol { get; private set; }
        public string AggregationText { get; private set; }
        public string MeasureTypeTextWithoutUnit { get; private set; }
        public string MeasureTypeTextWithUnit { get; private set; }
        public string MeasureTypeText { get; private set; }
        public string DescriptionWithUnit { get; private set; }
        public string Description { get; private set; }
        public string DisplayValue { get; private set; }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the given name, and does nothing when no handler is attached.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Returns ValueText alone when no unit is set. Otherwise it joins the unit directly for
        /// the listed types, such as "21°", and with a space for all other types, such as "5 km/h".
        /// </summary>
        public override string ToString()
        {
            var text = this.ValueText;
            if (String.IsNullOrWhiteSpace(this.MeasureUnit)) return text;
            switch (this.MeasureType)
            {
                case MeasureType.WindDirection:
                case MeasureType.LeafWetness:
                case MeasureType.Humidity:
                case MeasureType.Temperature:
                case MeasureType.SoilMoisture:
                case MeasureType.SoilTemperature:
                    return text + this.MeasureUnit;
                default:
                    return text + " " + this.MeasureUnit;
            }
        }

        #region Static members
        public static List<MeasureModel> FromDeviceModel(DeviceModel model)
        {
            // Builds the models from the device's LatestData, so a device without latest data
            // cannot be converted here.
            return FromMeasureInfoModel(model.LatestData);
        }
        public static List<MeasureModel> FromMeasureInfoModel(MeasureInfoModel model)
        {
            var measures = new List<MeasureModel>();
            // The unit is resolved once per measure-type key from the current user's preferences
            // and reused for every reading in that group.
            foreach (var keyValue in model.Measures)
            {
                var measureUnit = UserPreferencesService.Instance.GetMeasureUnit(keyValue.Key);
                foreach (var item in keyValue.Value)
                {
                    // Readings that produce null, namely light intensity, are skipped rather than
                    // added.
                    var measure = FromSensorMeasureModel(item, measureUnit, model.Calibration);
                    if (measure != null)
                    {
                        measures.Add(measure);
                    }
                }
            }
            return measures.ToList();
        }
        public static MeasureModel FromSensorMeasureModel(SensorMeasureModel model, Web.Models.Settings.MeasureUnitSettingsModel measureUnitSettings, DeviceCalibration calibration = null)
        {
            // The static overload resolves the unit from the settings passed in, not from the
            // current user's stored preferences.
            var unit = UserPreferencesService.GetMeasureUnit(measureUnitSettings, model.MeasureType);
            return FromSensorMeasureModel(model, unit, calibration);
        }
        public static MeasureModel FromSensorMeasureModel(SensorMeasureModel model, string unit, DeviceCalibration calibration = null)
        {
            // Light intensity is never turned into a model, so callers of this factory must handle
            // a null result.
            if (model.MeasureType == MeasureType.LightIntensity) return null;

            return new MeasureModel(model.Value, model.MeasureType, unit, model.Aggregation, model.AggregationMethod, model.Port, model.Trait, calibration);
        }
        /// <summary>
        /// Maps a measure type to its localized name. Unlisted types, and chemical substrates whose
        /// trait does not parse, give an empty string.
        /// </summary>
        public static string TranslateMeasureTypeName(MeasureType measureType, string trait = null)
        {
            switch (measureType)
            {
                case MeasureType.BatteryVoltage: return Text.Common.BatteryVoltage;
                case MeasureType.SolarPanelVoltage: return Text.Common.SolarPanelVoltage;
                case MeasureType.WindDirection: return Text.Common.WindDirection;
                case MeasureType.LeafWetness: return Text.Common.LeafWetness;
                case MeasureType.Humidity: return Text.Common.AirHumidity;
                case MeasureType.AirPressure: return Text.Common.AirPressure;
                case MeasureType.Temperature: return Text.Common.AirTemperature;
                case MeasureType.Precipitation: return Text.Common.Precipitation;
                case MeasureType.PrecipitationIntensity: return Text.Common.PrecipitationIntensity;
                case MeasureType.WindSpeed: return Text.Common.WindSpeed;
                case MeasureType.SoilMoisture: return Text.Common.EarthHumidity;
                case MeasureType.SoilTemperature: return Text.Common.EarthTemperature;
                case MeasureType.LightIntensity: return Text.Common.Lightness;
                case MeasureType.SolarRadiation: return Text.Common.SolarRadiation;
                case MeasureType.Evapotranspiration: return Text.Common.Evapotranspiration;
                case MeasureType.SolarEnergy: return Text.Common.SolarEnergy;
                case MeasureType.SoilSalinity: return Text.Common.SoilSalinity;
                case MeasureType.SoilWaterContent: return Text.Common.SoilWaterContent;
                case MeasureType.DewPoint: return Text.Common.DewPoint;
                case MeasureType.ParticulateMatter: return Text.Measurement.ParticulateMatterConcentration;
                case MeasureType.ParticulateMatterSize: return Text.Measurement.ParticulateMatterSize;
                case MeasureType.ChemicalSubstrate:
                    // Enum.TryParse returns false for a null or unmatched trait. The resource key
                    // is built as the enum type name, then "Name", then the parsed member.
                    if (Enum.TryParse(trait, out ChemicalSubstrance substance))
                        return Text.Measurement.ResourceManager.GetString($"{nameof(ChemicalSubstrance)}Name{substance}");
                    break;
                case MeasureType.WetBulb: return Text.Measurement.WetBulb;
                case MeasureType.HydrostaticLevel: return Text.Measurement.HydrostaticLevel;
            }
            return String.Empty;
        }
        #endregion
    }
}
