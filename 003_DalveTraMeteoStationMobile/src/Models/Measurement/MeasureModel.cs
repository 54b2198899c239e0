/*
 * Turns sensor readings into display-ready measurement items for a MAUI app. Static factories
 * resolve a measure unit for each reading, either from user preferences or, for durations, from
 * the aggregation kind, and pass the reading with optional device calibration to the constructor.
 * The constructor rounds the value and then computes every label, symbol, image name, depth
 * caption, description and style once. It does this in a fixed order, because later texts reuse
 * earlier ones. Static helpers build image keys, translate type names, and pack or unpack measure
 * types as bit flags. Tap, help and hint properties raise PropertyChanged so bound views can
 * react.
 */
using System.ComponentModel;
using Microsoft.Maui.Graphics;
using Newtonsoft.Json;
using DalveTra.MeteoStation.Mobile.Utility;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Enum;
using DalveTra.MeteoStation.Web.Models.Settings;
using DalveTra.MeteoStation.Web.Models.Widget;
using DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Mobile.Services;
using DeviceModel = DalveTra.MeteoStation.Web.Models.DeviceModel;

namespace DalveTra.MeteoStation.Mobile.Models.Measurement
{
    using Common = DalveTra.MeteoStation.Localization.Text.Common;
    public class MeasureModel : IMeasureModel<decimal?>, IMeasureModel, INotifyPropertyChanged, IContextHelp
    {
        /// <summary>
        /// Default display order of measure types, shared by every instance.
        /// </summary>
        public static readonly IReadOnlyList<MeasureType> Order = MeasureTypeOrder.LatestDefault;

        /// <summary>
        /// Shown in place of the value in both forecast texts when a precipitation reading is
        /// missing or not above zero.
        /// </summary>
        internal const string NoPrecipitationPlaceholder = "-";

        #region Private fields

        /// <summary>
        /// Backing field for RevealHint; starts false.
        /// </summary>
        bool revealHint;

        Command<object> tapCommand;
        Command<object> helpCommand;

        /// <summary>
        /// Backing field for HelpAttendanceKey; assigning this field directly raises no
        /// PropertyChanged, unlike the property setter.
        /// </summary>
        public string helpAttendanceKey;

        #endregion

        #region Constructors

        /// <summary>
        /// Overload without calibration that forwards null. With no calibration,
        /// GetCalibrationSetting can only produce the particulate-matter trait caption.
        /// </summary>
        public MeasureModel(decimal value, MeasureType measureType, string measureUnit,
            AggregationTimeSpan? aggregation, AggregationMethod? aggregationMethod, int? port,
            string trait)
            : this(value, measureType, measureUnit, aggregation, aggregationMethod, port, trait, null)
        {
        }

        public bool ShowChevron { get; set; } = true;

        /// <summary>
        /// Each derived text is computed here once and is not refreshed when Value, MeasureUnit or
        /// the other settable properties change later.
        /// </summary>
        public MeasureModel(decimal value, MeasureType measureType, string measureUnit,
            AggregationTimeSpan? aggregation = null, AggregationMethod? aggregationMethod = null, int? port = null,
            string trait = null, DeviceCalibration? calibration = null, string? description = null,
            bool isPlaceholder = false)
        {
            // RoundValue rounds according to type and aggregation and reports the digits it kept.
            // That precision is stored even when Value is cleared just below.
            Value = SensorMeasureModel.RoundValue(
                value, measureType, aggregationMethod, out var precision);

            // A placeholder keeps no number; it gets its own symbol in GetSymbolText and the
            // symbol style in GetValueStyle.
            if (isPlaceholder)
            {
                Value = null;
            }
            else if (measureType is MeasureType.EarthHumidity &&
                !port.HasValue && value == 0m &&
                aggregationMethod is Web.Models.Enum.AggregationMethod.CardinalWindDirection)
            {
                // An earth-humidity reading with no sensor port, a zero value and
                // cardinal-wind-direction aggregation is shown as empty instead of 0.
                Value = null;
            }

            Precision = precision;

            MeasureType = measureType;
            MeasureUnit = measureUnit;

            // MeasureUnitIfHasValue stays null for empty readings, so widget models built by
            // ToWidgetModel carry no unit for them.
            if (Value != null)
            {
                MeasureUnitIfHasValue = MeasureUnit;
            }

            Aggregation = aggregation;
            AggregationMethod = aggregationMethod;
            SensorPort = port;
            Trait = trait;

            // The order of these calls matters. ValueText reads ValueSymbol; the measure-type
            // texts read MeasureTypeText and CalibrationSetting; Description reads those and
            // AggregationText; DescriptionWithUnit reads Description; the forecast texts read
            // DisplayValue and ValueText. Moving a call above the one it reads would pick up null.
            // ImageSource uses the possibly cleared Value, so a Wind reading without a value gets
            // no image.
            ImageSource = GetImageSource(MeasureType, Value, trait);
            ImageSourceNight = GetImageSourceNight();
            ValueSymbol = GetSymbolText();
            ValueImage = GetImageText();
            ValueText = GetValueText();
            AggregationText = GetAggregationText();
            CalibrationSetting = GetCalibrationSetting();
            MeasureTypeText = GetMeasureTypeTranslation();
            MeasureTypeTextWithoutUnit = GetMeasureTypeTranslationWithoutUnit();
            MeasureTypeTextWithUnit = GetMeasureTypeTranslationWithUnit();
            Description = GetDescription();
            DescriptionWithUnit = GetDescriptionWithUnit();
            DisplayValue = GetDisplayValue();
            DisplayValueInForecast = GetDisplayValueInForecast();
            ValueTextInForecast = GetValueTextInForecast();
            ValueStyle = GetValueStyle();

            // For Wind with a value, Convert.ToInt32 rounds halves to even and the number is
            // padded to two digits: 7.6 gives "w08n.png" and 5 gives "w05n.png". Wind without a
            // value gives null. Every other type gets "{type}.png", the same name as the day image
            // except for keyed types such as particulate matter.
            string GetImageSourceNight()
            {
                if (MeasureType is MeasureType.Wind)
                {
                    if (Value.HasValue)
                        return $"w{Convert.ToInt32(Value.Value):0#}n.png";
                }
                else
                {
                    return $"{MeasureType}.png";
                }

                return null;
            }

            // Returns the placeholder glyph for placeholders, or a direction text for wind
            // direction shown in non-degree units. In every other case it returns empty.
            string? GetSymbolText()
            {
                if (isPlaceholder)
                {
                    return "\xf059";
                }
                else if (this.MeasureType is MeasureType.WindDirection)
                {
                    if (this.Value.HasValue)
                    {
                        var windMeasureUnits =
                            DalveTra.MeteoStation.Mobile.Utility.MeasureUnits.GetMeasureUnitValue(
                                this.MeasureType, UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings);

                        if (windMeasureUnits != (int)WindDirectionUnit.Degrees)
                        {
                            var cardinal = windMeasureUnits == (int)WindDirectionUnit.Cardinal;
                            // Cardinal units split the circle into 16 slices of 22.5°, other units
                            // into 8 slices of 45°. For example, 100° gives 100 / 22.5 = 4.44,
                            // rounded to 4, in cardinal units, and 100 / 45 = 2.22, rounded to 2,
                            // otherwise. The modulo folds the top slice back to the first: 350 /
                            // 45 = 7.78, rounded to 8, and 8 % 8 = 0.
                            var numberOfSegments = cardinal ? 16 : 8;

                            var symbols = "\xf124\xf0fb\xf093\xf106\xf105\xf100\xf0de\xf103";
                            var value = (byte)
                                (Math.Round(
                                    this.Value.Value / (360m / numberOfSegments),
                                    MidpointRounding.AwayFromZero) %
                                    numberOfSegments);

                            // With 8 slices the index 0–7 picks one character of the
                            // eight-character symbols string.
                            if (!cardinal)
                                return symbols[value].ToString();

                            // With 16 slices the index 0–15 selects a direction name, which is
                            // translated through the resource key
                            // "WindDirectionCardinal{direction}". A missing key yields null.
                            var direction = ConvertDataService.CardinalWindDirections[value];
                            var key = $"WindDirectionCardinal{direction}";

                            return Localization.Text.Measurement.ResourceManager.GetString(key);
                        }
                    }
                }

                // Degree units, a missing value or any other type give empty, so GetValueText
                // falls back to the number.
                return string.Empty;
            }

            // Produces the direction name stored in ValueImage, which ToWidgetModel uses as the
            // widget symbol.
            string? GetImageText()
            {
                if (this.MeasureType is MeasureType.WindDirection)
                {
                    if (this.Value.HasValue)
                    {
                        var numberOfSegments = 8;
                        var degreesPerTick = 360m / numberOfSegments;
                        // The % and * operators run left to right, so the 0–7 sector is doubled
                        // into an even index 0–14 and picks every second cardinal direction. For
                        // example, 100° gives 2, so index 4; 350° gives 8 % 8 = 0, so index 0.
                        var index = (byte)
                            (Math.Round(
                                this.Value.Value / degreesPerTick,
                                MidpointRounding.AwayFromZero) %
                                numberOfSegments * 2);

                        var direction = ConvertDataService.CardinalWindDirections[index];
                        return $"WindDirection{direction}";
                    }
                }

                return string.Empty;
            }

            // A non-blank symbol wins over the number. The number gets at most three decimals, and
            // a null value gives empty.
            string GetValueText()
            {
                if (!string.IsNullOrWhiteSpace(ValueSymbol))
                    return ValueSymbol;
                if (Value.HasValue)
                    return MeasureModel.GetValueText(Value.Value);
                return string.Empty;
            }

            // Only these four spans have captions. Any other span, or null, gives empty, which
            // GetDescription then drops.
            string GetAggregationText()
            {
                switch (Aggregation)
                {
                    case AggregationTimeSpan.LastHour:
                        return Localization.Text.Common.LastHour;
                    case AggregationTimeSpan.Last3Hours:
                        return Localization.Text.Common.Last3Hours;
                    case AggregationTimeSpan.Today:
                        return Localization.Text.Common.Today;
                    case AggregationTimeSpan.Yesterday:
                        return Localization.Text.Common.Yesterday;
                    default:
                        return string.Empty;
                }
            }

            // Priority is the particle-size trait first, then a hydrostatic tag for the port, then
            // a single port depth for unaggregated readings, then a 0-to-deepest range for
            // aggregated ones. Null means none applies.
            string? GetCalibrationSetting()
            {
                // Added to the deepest known depth when an aggregated range is extended (see
                // below).
                const int defaultDepth = 5;

                if (MeasureType == MeasureType.ParticulateMatterConcentration &&
                    !string.IsNullOrWhiteSpace(Trait))
                {
                    return $"{Trait}µ";
                }
                else if (calibration is not null)
                {
                    // A non-blank hydrostatic tag for the port wins. A blank or missing tag falls
                    // through to the depth logic, which has no hydrostatic case and so ends with
                    // null.
                    if (MeasureType == MeasureType.HydrostaticLevel &&
                        SensorPort.HasValue &&
                        calibration.HydrostaticLevels?.TryGetValue(SensorPort.Value,
                            out var hydrostaticLevelDescriptor) == true)
                    {
                        if (!string.IsNullOrWhiteSpace(hydrostaticLevelDescriptor?.Tag))
                        {
                            return hydrostaticLevelDescriptor.Tag;
                        }
                    }

                    decimal? soilArea = null;

                    // Unaggregated readings show the depth of their own port. A null
                    // AggregationMethod does not equal None and takes the aggregated branch.
                    if (AggregationMethod == Web.Models.Enum.AggregationMethod.None)
                    {
                        switch (MeasureType)
                        {
                            case MeasureType.EarthHumidity when SensorPort.HasValue:
                                calibration.SoilMoistureDepths?.TryGetValue(SensorPort.Value, out soilArea);
                                break;
                            case MeasureType.EarthTemperature when SensorPort.HasValue:
                                calibration.SoilTemperatureDepths?.TryGetValue(SensorPort.Value, out soilArea);
                                break;
                            case MeasureType.SoilSalinity when SensorPort.HasValue:
                                calibration.SoilSalinityDepths?.TryGetValue(SensorPort.Value, out soilArea);
                                break;
                            case MeasureType.SoilWaterContent when SensorPort.HasValue:
                                calibration.SoilWaterContentDepths?.TryGetValue(SensorPort.Value, out soilArea);
                                break;
                            case MeasureType.WaterTemperature when SensorPort.HasValue:
                                calibration.WaterTemperatureDepths?.TryGetValue(SensorPort.Value, out soilArea);
                                break;
                        }

                        // Example: a depth of 12.5 rounds away from zero to 13 and gives "13
                        // {unit}". A port missing from the map, or a null depth, gives no caption.
                        if (soilArea.HasValue)
                        {
                            soilArea = Math.Round(
                                soilArea.Value,
                                MidpointRounding.AwayFromZero);

                            return $"{soilArea.Value} {Common.DepthMeasureUnit}";
                        }
                    }
                    else
                    {
                        // Aggregated readings cover all ports, so the caption spans from the
                        // surface to the deepest calibrated depth.
                        Dictionary<int, decimal?>? dictionary = null;
                        Dictionary<int, string>? tags = null;

                        switch (MeasureType)
                        {
                            case MeasureType.EarthHumidity:
                                dictionary = calibration.SoilMoistureDepths;
                                break;
                            case MeasureType.EarthTemperature:
                                dictionary = calibration.SoilTemperatureDepths;
                                break;
                            case MeasureType.SoilSalinity:
                                dictionary = calibration.SoilSalinityDepths;
                                break;
                            case MeasureType.SoilWaterContent:
                                // Soil water content uses per-port depths only when a Sentek depth
                                // is configured; otherwise its tags decide whether soil areas are
                                // used below.
                                if (calibration.SentekDepth is not null)
                                {
                                    dictionary = calibration.SoilWaterContentDepths;
                                }
                                else
                                {
                                    tags = calibration.SoilWaterContentTags;
                                }
                                break;
                            case MeasureType.WaterTemperature:
                                dictionary = calibration.WaterTemperatureDepths;
                                break;
                        }

                        // Only whether tags exist is checked, not their content. When soil areas
                        // exist, their depths, keyed like the areas, replace the depth map.
                        if (tags is not null &&
                            calibration.SoilAreas.Any())
                        {
                            dictionary = calibration.SoilAreas.ToDictionary(
                                x => x.Key,
                                x => (decimal?)x.Value.Depth);
                        }

                        if (dictionary is not null)
                        {
                            // Entries with a null depth are ignored for both the maximum and the
                            // count.
                            var knownDepths = dictionary.Where(x => x.Value.HasValue);

                            soilArea = knownDepths.
                                Select(x => x.Value).
                                OrderBy(x => x!.Value).
                                LastOrDefault();

                            var count = knownDepths.Count();
                            if (soilArea.HasValue &&
                                count > 0)
                            {
                                // Example: known depths 10, 20 and 30 give "0-30". With six or
                                // more known depths, a maximum of 60 becomes 65 and gives "0-65".
                                // When a Sentek depth is set, 5 is added whatever the count.
                                if (calibration?.SentekDepth is not null ||
                                    count >= 6)
                                {
                                    soilArea += defaultDepth;
                                }

                                soilArea = Math.Round(
                                    soilArea.Value,
                                    MidpointRounding.AwayFromZero);

                                return $"0-{soilArea.Value} {Common.DepthMeasureUnit}";
                            }
                        }
                    }
                }

                // Reached with no calibration, an unmatched type or no known depth. GetDescription
                // then falls back to the port listing.
                return null;
            }

            string GetMeasureTypeTranslation()
                => TranslateMeasureTypeName(this.MeasureType, this.Trait);

            // Appends the calibration caption, when there is one, to the translated type name.
            string GetMeasureTypeTranslationWithoutUnit()
            {
                string translatedText = MeasureTypeText;
                if (!string.IsNullOrEmpty(CalibrationSetting))
                {
                    translatedText = $"{translatedText} {CalibrationSetting}";
                }

                return translatedText;
            }

            // Appends the unit in parentheses when it is not blank.
            string GetMeasureTypeTranslationWithUnit()
            {
                string translatedText = MeasureTypeTextWithoutUnit;

                if (string.IsNullOrWhiteSpace(MeasureUnit))
                    return translatedText;
                else
                    return $"{translatedText} ({MeasureUnit})";
            }

            // Alarm-state readings never list their port.
            string? GetDescription()
            {
                int? sensorPort = this.MeasureType != MeasureType.AlarmState ?
                    this.SensorPort : null;

                // A calibration caption replaces the port index. Blank parts are removed so that
                // missing pieces add no extra spaces.
                string[] descriptions = (new string[] {
                    this.MeasureTypeText,
                    this.CalibrationSetting ?? SensorIdentifier.GetPortListingIndex(sensorPort),
                    this.AggregationText
                }).
                Where(x => !string.IsNullOrWhiteSpace(x)).
                ToArray();

                var text = string.Join(" ", descriptions);
                // A non-null description argument, even an empty one, replaces the computed text
                // entirely.
                return description ?? text;
            }

            string GetDescriptionWithUnit()
            {
                if (string.IsNullOrWhiteSpace(this.MeasureUnit))
                    return Description;
                return $"{Description} ({this.MeasureUnit})";
            }

            // Takes a snapshot of ToString as it stands at this point in the constructor.
            string GetDisplayValue() => ToString();

            // The lifted comparison makes a null Value compare false, so a missing reading and a
            // zero both show "-".
            string GetDisplayValueInForecast()
                => this.MeasureType == MeasureType.Precipitation && !(this.Value > 0)
                    ? NoPrecipitationPlaceholder
                    : this.DisplayValue;

            string GetValueTextInForecast()
                => this.MeasureType == MeasureType.Precipitation && !(this.Value > 0)
                    ? NoPrecipitationPlaceholder
                    : this.ValueText;

            // Only placeholders get a style here. Every other reading gets null and keeps whatever
            // style the view applies.
            Style GetValueStyle()
            {
                if (isPlaceholder)
                    return SymbolValueStyle;

                return null;
            }
        }

        #endregion

        // Public static get-only properties
        // =================================

        public static Style SymbolValueStyle
            => (Style)Application.Current.Resources["symbolOffsetLabelLarge"];

        /// <summary>
        /// Each of these styles is looked up in the application resources on every access, so
        /// Application.Current must exist and must hold the key.
        /// </summary>
        public static Style DirectionValueStyle
            => (Style)Application.Current.Resources["directionIconsLabel"];

        public static Style DefaultValueStyle
            => (Style)Application.Current.Resources["measureValueLabel"];

        // Public/Closed properties
        // ========================

        public decimal? Value { get; set; }

        public MeasureType MeasureType { get; set; }

        public string MeasureUnit { get; set; }

        /// <summary>
        /// Copy of MeasureUnit that is set only when the constructor ended with a value.
        /// </summary>
        public string MeasureUnitIfHasValue { get; set; }
        public AggregationTimeSpan? Aggregation { get; set; }

        public AggregationMethod? AggregationMethod { get; set; }

        public int? SensorPort { get; set; }

        public string Trait { get; set; }

        public DateTime? Timestamp { get; set; }

        /// <summary>
        /// Holds a depth, tag or particle-size caption, or null when none applies.
        /// </summary>
        public string CalibrationSetting { get; set; }

        public int MeasureUnitType { get; set; }

        public IEnumerable<SensorIdentifier> CombineWithSensors { get; set; }

        public Color AlertFadeColor { get; set; }

        public Color AlertStripeColor { get; set; }

        /// <summary>
        /// Digit count reported by SensorMeasureModel.RoundValue at construction.
        /// </summary>
        public int Precision { get; private set; }

        /// <summary>
        /// Mirrors ImageSource: a ".png" file name, or null.
        /// </summary>
        public virtual string Image => ImageSource;

        public virtual string ImageSource { get; private set; }

        public virtual string FontFamily { get; private set; }

        public virtual string ImageSourceNight { get; private set; }

        public string ValueText { get; private set; }

        public string ValueSymbol { get; private set; }

        public string ValueImage { get; private set; }

        public string AggregationText { get; private set; }

        public string MeasureTypeTextWithoutUnit { get; private set; }

        public string MeasureTypeTextWithUnit { get; private set; }

        public string MeasureTypeText { get; private set; }

        public string DescriptionWithUnit { get; private set; }

        /// <summary>
        /// Settable, but DescriptionWithUnit was built from the constructor's value and does not
        /// follow later changes.
        /// </summary>
        public string Description { get; set; }

        public string DisplayValue { get; private set; }

        public string DisplayValueInForecast { get; private set; }

        public string ValueTextInForecast { get; private set; }

        // Other properties (ICommand)
        // ===========================

        public Command NavigationCommand { get; set; }

        public object NavigationCommandParameter { get; set; }

        public Style ValueStyle { get; private set; }

        /// <summary>
        /// With no unit, only the value text is returned.
        /// </summary>
        public override string ToString()
        {
            string strValue = this.ValueText;

            if (string.IsNullOrWhiteSpace(MeasureUnit))
            {
                return strValue;
            }
            else
            {
                // These types attach the unit directly to the value, with no space. All other
                // types put a space between value and unit.
                switch (this.MeasureType)
                {
                    case MeasureType.WindDirection:
                    case MeasureType.AlarmState:
                    case MeasureType.EnvironmentTemperature:
                    case MeasureType.EnvironmentHumidity:
                    case MeasureType.EarthHumidity:
                    case MeasureType.EarthTemperature:
                    case MeasureType.WaterTemperature:
                    case MeasureType.WindChill:
                    case MeasureType.HeatIndex:
                        return strValue + MeasureUnit;

                    default:
                        return string.Concat(strValue, " ", MeasureUnit);
                }
            }
        }

        /// <summary>
        /// Picks the unit text for one reading. Durations depend on the aggregation; every other
        /// type follows the unit settings.
        /// </summary>
        static string GetMeasureUnit(
            SensorMeasureModel measureModel,
            MeasureUnitSettingsModel? measureUnitSettings = null)
        {
            if (measureModel.MeasureType is MeasureType.Duration)
            {
                // A null Aggregation makes "> 0" false. So a non-Max reading with no positive span
                // uses the idle-time unit, and Max or a positive span uses the consecutive unit.
                var durationUnit = measureModel.AggregationMethod != Web.Models.Enum.AggregationMethod.Max &&
                    !(measureModel.Aggregation > 0)
                    ? DurationUnit.IdleTime
                    : DurationUnit.Consecutive;

                return MeasureUnits.GetMeasureUnitForValue(
                    MeasureType.Duration, ((int)durationUnit).ToString());
            }
            else
            {
                // Without explicit settings, the singleton's current user preferences decide the
                // unit.
                return measureUnitSettings is null
                    ? UserPreferencesService.Instance.GetMeasureUnit(measureModel.MeasureType)
                    : UserPreferencesService.GetMeasureUnit(
                        measureModel.MeasureType,
                        measureUnitSettings);
            }
        }

        // Public static methods
        // =====================

        public static List<MeasureModel> FromDeviceModel(DeviceModel model)
            => FromMeasureInfoModel(model.LatestData);

        /// <summary>
        /// Flattens the grouped readings of one device into a single list.
        /// </summary>
        public static List<MeasureModel> FromMeasureInfoModel(MeasureInfoModel model)
        {
            var measures = new List<MeasureModel>();

            foreach (var item in model.Measures)
            {
                string measureUnit = null!;

                foreach (var measureModel in item.Value)
                {
                    // The unit is resolved once per group, from its first reading, and reused for
                    // the rest. It is only recomputed for the next reading while the result is
                    // still null.
                    measureUnit ??= GetMeasureUnit(measureModel);

                    var viewModel = FromSensorMeasureModel(
                        measureModel,
                        measureUnit,
                        model.Calibration);

                    // Observation-text readings produce null and are skipped.
                    if (viewModel != null)
                        measures.Add(viewModel);
                }
            }

            return measures.ToList();
        }

        /// <summary>
        /// A null model returns null instead of throwing. The unit comes from the given settings
        /// or, if they are null, from current preferences.
        /// </summary>
        public static MeasureModel FromSensorMeasureModel(
            SensorMeasureModel model,
            MeasureUnitSettingsModel? measureUnitSettings,
            DeviceCalibration? calibration = null)
        {
            if (model is not null)
            {
                var unit = GetMeasureUnit(model, measureUnitSettings);
                return FromSensorMeasureModel(model, unit, calibration);
            }

            return null;
        }

        public static MeasureModel FromSensorMeasureModel(
            SensorMeasureModel model, string unit, DeviceCalibration? calibration = null)
        {
            // Observation text yields no item. The model must be non-null here, because it is read
            // without a check.
            if (model.MeasureType != MeasureType.ObservationText)
            {
                return new MeasureModel(
                    model.Value, model.MeasureType, unit, model.Aggregation,
                    model.AggregationMethod, model.Port, model.Trait,
                    calibration);
            }

            return null;
        }

        /// <summary>
        /// Builds a resource key from the type, and for some types the trait, and returns its
        /// localized text.
        /// </summary>
        public static string TranslateMeasureTypeName(MeasureType measureType, string? trait = default)
        {
            if (measureType is MeasureType.ChemicalSubstranceConcentration)
            {
                // Enum.TryParse also accepts numeric strings and fails on null; a failure gives
                // empty. A trait of "PH" gives the key "ChemicalSubstranceNamePH".
                if (Enum.TryParse(trait, out ChemicalSubstrance result))
                {
                    return Localization.Text.Measurement.ResourceManager.GetString(
                        $"{nameof(ChemicalSubstrance)}Name{result}");
                }
            }
            else
            {
                var measureTypeName = measureType.ToString();

                // A heat index with a trait such as "Temperature" uses the key
                // "HeatIndexNameTemperature".
                if (measureType == MeasureType.HeatIndex &&
                    !string.IsNullOrEmpty(trait))
                {
                    const string separator = "Name";
                    measureTypeName = string.Join(
                        separator,
                        [measureTypeName, trait]);
                }

                // A missing resource gives empty instead of null.
                return Localization.Text.Measurement.ResourceManager.
                    GetString(measureTypeName) ?? string.Empty;
            }

            return string.Empty;
        }

        /// <summary>
        /// Uses the current culture's separator and keeps at most three decimals without trailing
        /// zeros: 12.500 gives "12.5", 3 gives "3" and 1.23456 gives "1.235".
        /// </summary>
        public static string GetValueText(decimal value)
        {
            return value.ToString("0.###");
        }

        /// <summary>
        /// Compares the key with the type's default image key, built with its default trait,
        /// ignoring case. A null key never matches, and neither does Wind, whose key needs a value
        /// and is null here.
        /// </summary>
        public static bool MatchesImageKey(MeasureType measurementType, string? otherKey)
        {
            var trait = GetDefaultTrait(measurementType);

            return otherKey?.Equals(
                GetImageKey(measurementType, default, trait),
                StringComparison.CurrentCultureIgnoreCase) == true;
        }

        /// <summary>
        /// Heat index defaults to the temperature trait, particulate matter to "2.5" and chemical
        /// concentration to pH. All other types get null.
        /// </summary>
        public static string GetDefaultTrait(MeasureType measurementType)
        {
            var trait = default(string);

            if (measurementType is MeasureType.HeatIndex)
            {
                trait = EnvironmentType.Temperature.ToString();
            }

            if (measurementType is MeasureType.ParticulateMatterConcentration)
            {
                trait = "2.5";
            }

            if (measurementType is MeasureType.ChemicalSubstranceConcentration)
            {
                trait = ChemicalSubstrance.PH.ToString();
            }

            return trait;
        }

        public static string GetImageKey(
            MeasureType measureType,
        decimal? value,
            string trait = null)
        {
            if (measureType == MeasureType.Wind)
            {
                if (value.HasValue)
                {
                    // Convert.ToInt32 rounds halves to even, so 7.5 gives "w08" and 6.5 gives
                    // "w06". Without a value the key is null.
                    return $"w{Convert.ToInt32(value.Value):0#}";
                }

                return null;
            }
            else if (measureType is MeasureType.ParticulateMatterConcentration)
            {
                if (!string.IsNullOrWhiteSpace(trait))
                {
                    // Dots become "p", so the trait "2.5" gives
                    // "ParticulateMatterConcentration2p5".
                    return $"{measureType}{trait.Replace(".", "p")}";
                }
                else
                {
                    return measureType.ToString();
                }
            }
            else if (measureType is MeasureType.HeatIndex or MeasureType.ChemicalSubstranceConcentration)
            {
                if (!string.IsNullOrWhiteSpace(trait))
                {
                    return $"{measureType}{trait}";
                }
                else
                {
                    // Without a trait these types fall back to the generic key.
                    return "Unspecified";
                }
            }
            else
            {
                // The zero value of the enum also maps to "Unspecified".
                return (measureType == 0)
                    ? "Unspecified"
                    : measureType.ToString();
            }
        }

        /// <summary>
        /// Appends ".png" to the image key; a null key, as for Wind without a value, stays null.
        /// </summary>
        public static string? GetImageSource(MeasureType measureType, decimal? value, string? trait = default)
        {
            var imageKey = GetImageKey(measureType, value, trait);

            if (imageKey is not null)
                return $"{imageKey}.png";

            return imageKey;
        }

        /// <summary>
        /// Combines the types into one bit mask with OR. Values 1 and 4 give 5, and duplicates
        /// change nothing. A null or empty input gives null instead of 0.
        /// </summary>
        public static uint? Aggregate(params MeasureType[] measureTypes)
        {
            if (measureTypes != null && measureTypes.Any())
            {
                return
                    measureTypes
                        .DefaultIfEmpty()
                        .Aggregate(0u, (a, x) => (uint)x | a);
            }

            return null;
        }

        /// <summary>
        /// Reverses Aggregate by returning every defined type whose bits are all set in the mask,
        /// except firmware update and observation text. Null gives an empty sequence.
        /// </summary>
        public static IEnumerable<MeasureType> Segregate(MeasureType? measureTypes)
        {
            if (measureTypes != null)
            {
                return
                    Enum.GetValues(typeof(MeasureType))
                        .Cast<MeasureType>()
                        .Where(x => x != MeasureType.FirmwareUpdate)
                        .Where(x => x != MeasureType.ObservationText)
                        .Where(x => measureTypes.Value.HasFlag(x));
            }

            return Enumerable.Empty<MeasureType>();
        }

        public SensorModel ToWidgetModel(MeasureUnitSettingsModel? settings)
        {
            // The widget image name is the item image without its ".png" extension.
            var sensor = new SensorModel()
            {
                Image = this.Image.Replace(".png", string.Empty),
                Unit = this.MeasureUnitIfHasValue
            };

            if (this.MeasureType == MeasureType.WindDirection)
            {
                // Settings must not be null for wind-direction readings. Cardinal and degree units
                // pass the number, and other units pass the direction name from GetImageText.
                if (settings!.WindDirectionUnit == WindDirectionUnit.Cardinal ||
                    settings!.WindDirectionUnit == WindDirectionUnit.Degrees)
                {
                    sensor.Value = this.Value;
                }
                else
                {
                    sensor.Symbol = this.ValueImage;
                }
            }
            else
            {
                sensor.Value = this.Value;
            }

            return sensor;
        }

        /// <summary>
        /// Only these types have help content.
        /// </summary>
        public bool HasHelp => MeasureType is
            MeasureType.LeafWetness or MeasureType.HeatIndex or MeasureType.WindChill
            or MeasureType.DrainageLevel or MeasureType.IrrigationSystem
            or MeasureType.Duration or MeasureType.WaterSalinity;

        /// <summary>
        /// PropertyChanged is raised only when the hint is set to true. Setting false updates
        /// silently.
        /// </summary>
        public bool RevealHint
        {
            get => revealHint;
            set
            {
                revealHint = value;
                if (revealHint)
                    OnPropertyChanged(nameof(RevealHint));
            }
        }

        /// <summary>
        /// Notifies on every assignment, even when the same command is assigned again.
        /// </summary>
        public Command<object> TapCommand
        {
            get => tapCommand;
            set
            {
                tapCommand = value;
                OnPropertyChanged(nameof(TapCommand));
            }
        }

        public Command<object> HelpCommand
        {
            get => helpCommand;
            set
            {
                helpCommand = value;
                OnPropertyChanged(nameof(HelpCommand));
            }
        }
        /// <summary>
        /// Read again from the Help resources, keyed by the type name, on each access.
        /// </summary>
        public FormattedString HelpDescription => GetHelpDescription(this);

        static FormattedString GetHelpDescription(MeasureModel model)
              => (FormattedString)Help.ResourceManager.GetString(model.MeasureType.ToString());

        public string HelpAttendanceKey
        {
            get => helpAttendanceKey;
            set
            {
                // An unchanged value neither updates nor notifies.
                if (helpAttendanceKey == value) return;
                helpAttendanceKey = value;
                OnPropertyChanged(nameof(HelpAttendanceKey));
            }
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Raised only when at least one handler is attached.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
