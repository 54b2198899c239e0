/*
 * Converts stored weather and field measurements into the units chosen in a
 * MeasureUnitSettingsModel and rounds them for display. The instance methods read the settings
 * given to the constructor, while the static helpers take the target unit as a parameter so they
 * can be called without a service instance. Measurement lists pass through
 * ConvertSensorMeasureModel, which sends each measure type to a type-specific converter; those
 * converters build new lists rather than changing the input list. The field summaries
 * (precipitation and temperature) are instead changed in place on the passed objects.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DalveTra.MeteoStation.Web.Models.Alarm;
using DalveTra.MeteoStation.Web.Models.Enum;
using DalveTra.MeteoStation.Web.Models.Settings;
using DalveTra.MeteoStation.Web.Models.Widget;
using DalveTra.MeteoStation.Utility.Geometry;

namespace DalveTra.MeteoStation.Web.Models
{
    /// <summary>
    /// Implements conversion for measurement data
    /// </summary>
    /// <remarks>
    /// Before delivering values to UI we must convert units and roundings perform
    /// </remarks>
    public class ConvertDataService
    {
        /// <summary>
        /// Measurement unit settings
        /// </summary>
        /// <remarks>
        /// Required to determine target units in convert operations
        /// </remarks>
        private MeasureUnitSettingsModel measureSettings;

        /// <summary>
        /// Measurement settings
        /// </summary>
        /// <remarks>
        /// Target units
        /// </remarks>
        public MeasureUnitSettingsModel MeasureUnitSettings => measureSettings;

        /// <summary>
        /// Create a conversion service for specific units
        /// </summary>
        public ConvertDataService(MeasureUnitSettingsModel measureSettings)
        {
            // Every instance conversion reads these settings at call time, so the target units are
            // fixed for the life of the service.
            this.measureSettings = measureSettings;
        }

        /// <summary>
        /// Convert values in field statistics
        /// </summary>
        public void ConvertFieldStatistics(AgroStatistics model)
        {
            // A null model is skipped; otherwise both summaries are converted in place on the same
            // object.
            if (model != null)
            {
                ConvertFieldPrecipitation(model.Precipitation);
                ConvertTemperatureSummary(model.Temperature);
            }
        }

        /// <summary>
        /// Convert values in precipitation summary
        /// </summary>
        public void ConvertFieldPrecipitation(PrecipitationSummary precipitation)
        {
            // When the target is the default precipitation unit, the summary is left exactly as
            // stored, with no rounding either.
            if (measureSettings.PrecipitationUnit
                == UserPreferences.DefaultPrecipitationUnit)
            {
                return;
            }

            if (precipitation != null)
            {
                // Each pair is replaced by a new pair with the same date key, so other references
                // to the old pair still see the unconverted value.
                precipitation.Last = ConvertFieldPrecipitation(precipitation.Last);
                precipitation.Expected = ConvertFieldPrecipitation(precipitation.Expected);
                precipitation.SinceSeeding = ConvertFieldPrecipitation(precipitation.SinceSeeding);
                precipitation.SinceStartOfYear = ConvertFieldPrecipitation(precipitation.SinceStartOfYear);

                if (precipitation.Since != null)
                {
                    // The Since array is rebuilt element by element; a null element stays null
                    // because the single-pair overload returns its null input.
                    precipitation.Since = precipitation.Since
                        .Select(ConvertFieldPrecipitation)
                        .ToArray();
                }
            }
        }

        /// <summary>
        /// Subroutine for applying precipitation conversion
        /// </summary>
        public KeyValueModel<DateTime, decimal> ConvertFieldPrecipitation(KeyValueModel<DateTime, decimal> precipitation)
        {
            // Null input is returned as is, which lets callers pass optional summary fields
            // without checking them first.
            if (precipitation != null)
            {
                return new KeyValueModel<DateTime, decimal>(
                    precipitation.Key,
                    GetConvertedPrecipitationValue(precipitation.Value)
                );
            }

            return precipitation;
        }

        /// <summary>
        /// Convert values in temperature summary
        /// </summary>
        public void ConvertTemperatureSummary(TemperatureSummary temperature)
        {
            // Unlike the precipitation path, the rounding steps below still run when the
            // temperature unit is the default, so a null summary must be stopped first.
            if (temperature == null)
            {
                return;
            }

            // Growing degree days are rounded with the air temperature rules in every case; if a
            // unit conversion follows, they are converted from these already rounded values.
            if (temperature.GrowingDegreeDays != null)
            {
                temperature.GrowingDegreeDays = temperature.GrowingDegreeDays
                    .Select(x => new KeyValueModel<DateTime, decimal>
                    (
                        x.Key,
                        SensorMeasureModel.RoundValue(
                            x.Value,
                            MeasureType.AirTemperature
                        ).Value
                    ))
                    .ToArray();
            }

            // Chill hours are whole numbers for display: 2.5 becomes 3 and -2.5 becomes -3 because
            // midpoints round away from zero.
            if (temperature.ChillHours != null)
            {
                temperature.ChillHours = temperature.ChillHours
                    .Select(x => new KeyValueModel<DateTime, decimal>
                    (
                        x.Key,
                        Math.Round(x.Value, 0, MidpointRounding.AwayFromZero)
                    ))
                    .ToArray();
            }

            // Past this point only unit conversion is left, so the default temperature unit ends
            // the method after the rounding.
            if (measureSettings.TemperatureUnit
                == UserPreferences.DefaultTemperatureUnit)
            {
                return;
            }

            if (temperature != null)
            {
                // The sums are accumulations of temperature differences, so they scale by 1.8
                // without the 32 offset: an active sum of 100 becomes 180, while the threshold, an
                // absolute reading, turns 10 into 50.
                temperature.ActiveSumSinceSeeding = GetConvertedTemperatureValue(temperature.ActiveSumSinceSeeding, isDelta: true);
                temperature.EffectiveSumSinceSeeding = GetConvertedTemperatureValue(temperature.EffectiveSumSinceSeeding, isDelta: true);
                if (temperature.SumSinceVegetation.HasValue)
                {
                    temperature.SumSinceVegetation = GetConvertedTemperatureValue(temperature.SumSinceVegetation.Value, isDelta: true);
                }
                temperature.TemperatureThreshold = GetConvertedTemperatureValue(temperature.TemperatureThreshold);

                if (temperature.Since != null)
                {
                    temperature.Since = temperature.Since
                        .Select(x => new KeyValueModel<DateTime, decimal>(
                            x.Key,
                            GetConvertedTemperatureValue(x.Value, isDelta: true)))
                        .ToArray();
                }

                if (temperature.GrowingDegreeDays != null)
                {
                    // Growing degree days are differences as well, so they use the delta form:
                    // 12.3 becomes 22.14 before the rounding inside the converter.
                    temperature.GrowingDegreeDays = temperature.GrowingDegreeDays
                        .Select(x => new KeyValueModel<DateTime, decimal>(
                            x.Key,
                            GetConvertedTemperatureValue(x.Value, isDelta: true)))
                        .ToArray();
                }
            }
        }

        /// <summary>
        /// Convert measurements in alarm event
        /// </summary>
        public IEnumerable<Event> ConvertAlarmEvents(IEnumerable<Event> events, DeviceCalibration calibration = null)
        {
            // Events are changed in place and the same sequence is returned, so the caller's
            // objects carry the converted measurements.
            foreach (Event evt in events)
            {
                evt.Measurements = ConvertMeasureInfoModel(evt.Measurements, calibration);
            }

            return events;
        }

        /// <summary>
        /// Convert measurement information
        /// </summary>
        public MeasureInfoModel ConvertMeasureInfoModel(MeasureInfoModel model, DeviceCalibration calibration = null)
        {
            if (model != null)
            {
                // A fresh dictionary is built, so the input model's Measures dictionary is never
                // altered.
                var measures = new Dictionary<MeasureType, List<SensorMeasureModel>>();
                foreach (var item in model.Measures)
                {
                    // Measure types whose list is empty are left out of the result instead of
                    // being copied as empty entries.
                    if (item.Value.Any())
                    {
                        measures.Add(item.Key, ConvertSensorMeasureModel(item.Key, item.Value, calibration));
                    }
                }

                // The returned model shares Calibration and Time with the input; only Measures is
                // new.
                return new MeasureInfoModel
                {
                    Calibration = model.Calibration,
                    Measures = measures,
                    Time = model.Time
                };
            }

            return model;
        }

        public List<SensorMeasureModel> ConvertSensorMeasureModel(MeasureType measureType, List<SensorMeasureModel> list, DeviceCalibration calibration = null)
        {
            // Null or empty lists come back as the same reference, with no conversion.
            if (list == null || !list.Any())
            {
                return list;
            }

            // When UserPreferences reports the default unit for this type, the list is returned
            // untouched and no type-specific converter runs.
            if (UserPreferences.IsDefaultUnit(measureType))
            {
                return list;
            }

            // All of these types are temperature readings and use the temperature unit;
            // ConvertTemperature decides per item whether a value is a difference.
            if (measureType == MeasureType.AirTemperature
                || measureType == MeasureType.DewPoint
                || measureType == MeasureType.HeatIndex
                || measureType == MeasureType.RadiantTemperature
                || measureType == MeasureType.WetBulb
                || measureType == MeasureType.WetBulbDepression
                || measureType == MeasureType.WaterTemperature
                || measureType == MeasureType.EarthTemperature
                )
            {
                return ConvertTemperature(list);
            }
            else if (measureType == MeasureType.Precipitation
                || measureType == MeasureType.PrecipitationIntensity
                )
            {
                // Both the amount and the intensity of precipitation use the same precipitation
                // unit factor.
                return ConvertPrecipitation(list);
            }
            else if (measureType == MeasureType.WindSpeed)
            {
                return ConvertWindSpeed(list);
            }
            else if (measureType == MeasureType.WindDirection)
            {
                return ConvertWindDirection(list);
            }
            else if (measureType == MeasureType.SoilWaterContent)
            {
                // Soil water content and hydrostatic level need the device calibration, since
                // their results depend on per-port geometry.
                return ConvertSoilWaterContent(list, calibration);
            }
            else if (measureType == MeasureType.HydrostaticLevel)
            {
                return ConvertHydrostaticLevel(list, calibration);
            }
            else
            {
                // Any other measure type has no unit choice and is returned unchanged.
                return list;
            }
        }

        /// <summary>
        /// Convert forecast model
        /// </summary>
        public IEnumerable<SensorMeasureModel> ConvertWidgetForecast(ForecastModel forecast)
        {
            if (forecast != null)
            {
                // At most four items are built; CreateSensorMeasureModel gives null for each
                // missing forecast value.
                SensorMeasureModel[] items = new SensorMeasureModel[] {
                CreateSensorMeasureModel(forecast.AirTemperatureMax, MeasureType.AirTemperature, AggregationMethod.Max),
                CreateSensorMeasureModel(forecast.AirTemperatureMin, MeasureType.AirTemperature, AggregationMethod.Min),
                CreateSensorMeasureModel(forecast.Precipitation, MeasureType.Precipitation),
                CreateSensorMeasureModel(forecast.WindSpeed, MeasureType.WindSpeed) };

                // If every forecast value is missing, the method falls through and returns an
                // empty sequence.
                if (items.Any(x => x != null))
                {
                    // Items are grouped by measure type so each group is routed once; the minimum
                    // and maximum air temperature end up in one list, then all groups are
                    // flattened back into one array.
                    return items
                        .Where(x => x != null)
                        .GroupBy(x => x.MeasureType)
                        .Select(g => ConvertSensorMeasureModel(g.Key, g.ToList()))
                        .SelectMany(x => x)
                        .ToArray();
                }
            }

            return Enumerable.Empty<SensorMeasureModel>();
        }

        /// <summary>
        /// Wrapper for sensor measure model constructor
        /// </summary>
        private static SensorMeasureModel CreateSensorMeasureModel(
            decimal? value,
            MeasureType measureType,
            AggregationMethod? aggregationMethod = null)
        {
            // Only a present value produces a model; a missing aggregation method becomes the
            // enum's default value.
            if (value.HasValue)
            {
                return new SensorMeasureModel
                {
                    Value = value.Value,
                    MeasureType = measureType,
                    AggregationMethod = aggregationMethod.GetValueOrDefault()
                };
            }

            return null;
        }

        private List<SensorMeasureModel> ConvertTemperature(List<SensorMeasureModel> list)
        {
            // The check is repeated here so a default temperature unit returns the original list
            // without building a copy.
            if (measureSettings.TemperatureUnit
                == UserPreferences.DefaultTemperatureUnit)
            {
                return list;
            }

            // The result list is new; items come from CloneIdentity with the converted value set
            // through WithValue.
            var cloneList = new List<SensorMeasureModel>(list.Count);

            foreach (var item in list)
            {
                // Wet bulb depression is a difference between two temperatures, so only it is
                // converted as a delta; for example 5 becomes 9 in Fahrenheit rather than 41.
                cloneList.Add(
                    SensorMeasureModel
                        .CloneIdentity(item)
                        .WithValue(GetConvertedTemperatureValue(
                            item.Value,
                            isDelta: item.MeasureType == MeasureType.WetBulbDepression)));
            }

            return cloneList;
        }

        private List<SensorMeasureModel> ConvertPrecipitation(List<SensorMeasureModel> list)
        {
            if (measureSettings.PrecipitationUnit
                == UserPreferences.DefaultPrecipitationUnit)
            {
                return list;
            }

            // Same pattern as ConvertTemperature: a new list with each item rebuilt around its
            // converted value.
            var cloneList = new List<SensorMeasureModel>(list.Count);

            foreach (var item in list)
            {
                cloneList.Add(
                    SensorMeasureModel
                        .CloneIdentity(item)
                        .WithValue(GetConvertedPrecipitationValue(item.Value)));
            }

            return cloneList;
        }

        private List<SensorMeasureModel> ConvertWindSpeed(List<SensorMeasureModel> list)
        {
            // A default wind speed unit returns the input list itself.
            if (measureSettings.WindSpeedUnit
                == UserPreferences.DefaultWindSpeedUnit)
            {
                return list;
            }

            var cloneList = new List<SensorMeasureModel>(list.Count);

            foreach (var item in list)
            {
                cloneList.Add(
                    SensorMeasureModel
                        .CloneIdentity(item)
                        .WithValue(GetConvertedSpeedValue(item.Value)));
            }

            return cloneList;
        }

        private List<SensorMeasureModel> ConvertWindDirection(List<SensorMeasureModel> list)
        {
            // A default wind direction unit returns the input list itself.
            if (measureSettings.WindDirectionUnit
                == UserPreferences.DefaultWindDirectionUnit)
            {
                return list;
            }

            var cloneList = new List<SensorMeasureModel>(list.Count);

            foreach (var item in list)
            {
                cloneList.Add(
                    SensorMeasureModel
                        .CloneIdentity(item)
                        .WithValue(GetConvertedDirectionValue(item.Value)));
            }

            return cloneList;
        }

        /// <summary>
        /// Convert computed volumetric soil water content based on calibration
        /// </summary>
        /// <remarks>
        /// Result depends on unit and soil height
        /// </remarks>
        public static List<SensorMeasureModel> ConvertSoilWaterContent(
            List<SensorMeasureModel> list,
            VolumetricContentUnit unit,
            DeviceCalibration calibration = null)
        {
            // Percent is the stored form, so the input list is returned without rounding.
            if (unit == VolumetricContentUnit.Percent)
            {
                return list;
            }

            // Soil areas are described per port
            var soilAreas = calibration?.SoilAreas ?? new Dictionary<int, DeviceCalibration.SoilArea>();
            // Without calibration an empty map is used, so every item is looked up without a match
            // and keeps its value apart from rounding.
            var cloneList = new List<SensorMeasureModel>(list.Count);
            foreach (var item in list)
            {
                // The area is matched by the item's port; with no match the height is null and
                // GetConvertedVolumetricContentValue leaves the value unscaled.
                DeviceCalibration.SoilArea calibrationArea = soilAreas
                    .Where(x => x.Key == item.Port).Select(x => x.Value).FirstOrDefault();
                cloneList.Add(SensorMeasureModel
                    .CloneIdentity(item)
                    .WithValue(GetConvertedVolumetricContentValue(
                        unit, item.Value, calibrationArea?.Height)));
            }

            return cloneList;
        }

        /// <summary>
        /// Convert computed volumetric soil water content based on calibration
        /// </summary>
        /// <remarks>
        /// Result depends on unit and soil height
        /// </remarks>
        private List<SensorMeasureModel> ConvertSoilWaterContent(List<SensorMeasureModel> list, DeviceCalibration calibration = null)
        {
            // Uses the volumetric content unit from this service's settings as the target.
            return ConvertSoilWaterContent(list, measureSettings.VolumetricContentUnit, calibration);
        }

        /// <summary>
        /// Convert computed hydrostatic level water content based on calibration
        /// </summary>
        /// <remarks>
        /// Result depends on unit and water tank geometry
        /// </remarks>
        public static List<SensorMeasureModel> ConvertHydrostaticLevel(
            List<SensorMeasureModel> list,
            HydrostaticLevelUnit unit,
            DeviceCalibration calibration = null)
        {
            // Height in metres is the stored form, so the list is returned without rounding.
            if (unit == HydrostaticLevelUnit.HeightMetre)
            {
                return list;
            }

            // Without calibration an empty map is used, so volume conversions find no descriptor
            // and keep the level value.
            var hydroDescriptors = calibration?.HydrostaticLevels ?? new Dictionary<int, DeviceCalibration.HydrostaticLevelDescriptor>();
            var cloneList = new List<SensorMeasureModel>(list.Count);
            foreach (var item in list)
            {
                // The tank descriptor is matched by port; a missing match passes null, which skips
                // the volume calculation.
                DeviceCalibration.HydrostaticLevelDescriptor calibrationDescriptor = hydroDescriptors
                    .Where(x => x.Key == item.Port).Select(x => x.Value).FirstOrDefault();
                cloneList.Add(SensorMeasureModel
                    .CloneIdentity(item)
                    .WithValue(GetConvertedHydrostaticLevelValue(
                        unit, item.Value, calibrationDescriptor)));
            }

            return cloneList;
        }

        /// <summary>
        /// Convert computed hydrostatic level water content based on calibration
        /// </summary>
        /// <remarks>
        /// Result depends on unit and water tank geometry
        /// </remarks>
        private List<SensorMeasureModel> ConvertHydrostaticLevel(List<SensorMeasureModel> list, DeviceCalibration calibration = null)
        {
            // Uses the hydrostatic level unit from this service's settings as the target.
            return ConvertHydrostaticLevel(list, measureSettings.HydrostaticLevelUnit, calibration);
        }

        /// <summary>
        /// Convert temperature value
        /// </summary>
        private decimal GetConvertedTemperatureValue(decimal originalValue, bool isDelta = false)
        {
            var convertedValue = decimal.MinValue;

            // For Fahrenheit the value goes through the full formula, and for a delta the 32
            // offset is removed again, leaving a scale by 1.8: a difference of 5 becomes 9.
            if (measureSettings.TemperatureUnit == TemperatureUnit.Fahrenheit)
            {
                convertedValue = TemperatureToFahrenheit(originalValue);
                if (isDelta)
                {
                    convertedValue = convertedValue - 32m;
                }
            }

            // The result goes through the air temperature rounding rules for every temperature
            // measure type.
            return SensorMeasureModel.RoundValue(
                convertedValue,
                MeasureType.AirTemperature
            ).Value;
        }

        public static decimal TemperatureFromFahrenheit(decimal fahrenheit)
        {
            // Inverse of TemperatureToFahrenheit: 68 gives (68 - 32) / 1.8 = 20.
            return (fahrenheit - 32m) / 1.8m;
        }

        public static decimal TemperatureToFahrenheit(decimal celsuis)
        {
            // Celsius to Fahrenheit: 20 gives 20 × 1.8 + 32 = 68.
            return celsuis * 1.8m + 32m;
        }

        /// <summary>
        /// Returns a converter function for repeated use; the converted results are rounded to one
        /// decimal with midpoints away from zero.
        /// </summary>
        public static Func<decimal, decimal> GetTemperatureConvertor(TemperatureUnit source, TemperatureUnit target)
        {
            // Only pairs that involve Fahrenheit get a formula; equal units, and any pair where
            // neither side is Fahrenheit, fall through to the identity function.
            if (source != target)
            {
                if (target == TemperatureUnit.Fahrenheit)
                {
                    return x => Math.Round(TemperatureToFahrenheit(x), 1, MidpointRounding.AwayFromZero);
                }
                else if (source == TemperatureUnit.Fahrenheit)
                {
                    return x => Math.Round(TemperatureFromFahrenheit(x), 1, MidpointRounding.AwayFromZero);
                }
            }

            return x => x;
        }

        /// <summary>
        /// Convert precipitation value
        /// </summary>
        private decimal GetConvertedPrecipitationValue(decimal originalValue)
        {
            var convertedValue = decimal.MinValue;

            // Millimetres per square metre matches the stored value, so it is passed on unchanged
            // to rounding.
            if (measureSettings.PrecipitationUnit
                == PrecipitationUnit.MilimetersPerMeterSquared)
            {
                convertedValue = originalValue;
            }

            return SensorMeasureModel.RoundValue(
                convertedValue,
                MeasureType.Precipitation
            ).Value;
        }

        /// <summary>
        /// Convert value for speed
        /// </summary>
        private decimal GetConvertedSpeedValue(decimal originalValue)
        {
            var convertedValue = decimal.MinValue;

            // The factor 3.6 turns metres per second into kilometres per hour: 10 becomes 36.
            if (measureSettings.WindSpeedUnit == SpeedUnit.KilometersPerHour)
            {
                convertedValue =
                    originalValue * 3.6m;
            }

            return SensorMeasureModel.RoundValue(
                convertedValue,
                MeasureType.WindSpeed
            ).Value;
        }

        /// <summary>
        /// Sixteen compass points keyed 0 to 15, in clockwise order starting at north.
        /// </summary>
        public static readonly IReadOnlyDictionary<byte, string> CardinalWindDirections = new ReadOnlyDictionary<byte, string>(
            new Dictionary<byte, string>()
            {
                { 0, "N" },
                { 1, "NNE" },
                { 2, "NE" },
                { 3, "ENE" },
                { 4, "E" },
                { 5, "ESE" },
                { 6, "SE" },
                { 7, "SSE" },
                { 8, "S" },
                { 9, "SSW" },
                { 10, "SW" },
                { 11, "WSW" },
                { 12, "W" },
                { 13, "WNW" },
                { 14, "NW" },
                { 15, "NNW" },
            }
        );

        /// <summary>
        /// Convert value for wind direction
        /// </summary>
        private decimal GetConvertedDirectionValue(decimal originalValue)
        {
            var convertedValue = originalValue;

            // Every case leaves the value as it was, so the only change made here is the rounding
            // below.
            switch (measureSettings.WindDirectionUnit)
            {
                case WindDirectionUnit.CardinalArrow:
                {
                    break;
                }

                case WindDirectionUnit.Cardinal:
                {
                    break;
                }

                case WindDirectionUnit.Degrees:
                default:
                    break;
            }

            // Rounded with the wind direction rules whatever unit was chosen.
            return SensorMeasureModel.RoundValue(
                convertedValue,
                MeasureType.WindDirection
            ).Value;
        }

        /// <summary>
        /// The default height of 10 applies only when the argument is omitted; callers that pass an
        /// explicit null get no scaling.
        /// </summary>
        public static decimal GetConvertedVolumetricContentValue(
            VolumetricContentUnit unit,
            decimal originalValue,
            decimal? height = 10m)
        {
            var convertedValue = originalValue;
            switch (unit)
            {
                case VolumetricContentUnit.LitersPerMeterSquared:
                case VolumetricContentUnit.MilimetersPerMeterSquared:
                    if (height != null)
                    {
                        // Percent is scaled by height over 10: 25 with a height of 20 gives 50,
                        // and a height of 10 leaves the value equal to the percentage.
                        convertedValue = originalValue * (height.Value / 10m);
                    }
                    break;
                case VolumetricContentUnit.Percent:
                default:
                    break;
            }

            // Rounded with the soil water content rules in every unit, including Percent reaching
            // this point through the default case.
            return SensorMeasureModel.RoundValue(
                convertedValue,
                MeasureType.SoilWaterContent
            ).Value;
        }

        /// <summary>
        /// Treats the Length enum values as powers of ten and scales by ten raised to the source
        /// value minus the target value.
        /// </summary>
        public static decimal? GetLength(decimal? value, Length sourceUnit, Length targetUnit)
        {
            // If the source value exceeds the target's by 3 the value is multiplied by 1000; a
            // negative difference divides instead. Null input gives null.
            return value.HasValue
                ? value.Value * (decimal)Math.Pow(10, (int)sourceUnit - (int)targetUnit)
                : (decimal?)null;
        }

        /// <summary>
        /// Get converted hydrostatic level value
        /// </summary>
        /// <remarks>
        /// Volume is computed for frustums
        /// </remarks>
        public static decimal GetConvertedHydrostaticLevelValue(
            HydrostaticLevelUnit unit,
            decimal originalValue,
            DeviceCalibration.HydrostaticLevelDescriptor descriptor = null)
        {
            var convertedValue = originalValue;

            switch (unit)
            {
                // Stored levels are metres, so each height unit multiplies by its power of ten:
                // 1.25 m becomes 12.5 dm, 125 cm or 1250 mm.
                case HydrostaticLevelUnit.HeightDecimetre:
                    convertedValue = originalValue * 10m;
                    break;
                case HydrostaticLevelUnit.HeightCentimetre:
                    convertedValue = originalValue * 100m;
                    break;
                case HydrostaticLevelUnit.HeightMillimetre:
                    convertedValue = originalValue * 1000m;
                    break;
                // Volume needs the tank geometry; without a descriptor the value stays in metres.
                case HydrostaticLevelUnit.VolumeMetreCubic:
                    if (descriptor != null)
                    {
                        // Passes the tank's top and bottom areas, its full height and the measured
                        // level, so the filled part of the tank is treated as a frustum.
                        var total = Volume.ForFrustrum(
                            descriptor.TopArea,
                            descriptor.BottomArea,
                            descriptor.Height,
                            originalValue
                        );
                        // If the volume helper returns null, the level in metres is kept as the
                        // result.
                        if (total != null)
                        {
                            convertedValue = total.Value;
                        }
                    }
                    break;
                case HydrostaticLevelUnit.HeightMetre:
                default:
                    break;
            }

            // The unit is passed to rounding as its integer value, so the rounding can differ
            // between height and volume units.
            return SensorMeasureModel.RoundValue(
                convertedValue,
                MeasureType.HydrostaticLevel,
                unit: (int)unit
           ).Value;
        }

        /// <summary>
        /// Gives the size of each unit in square metres; any other unit, square metres included,
        /// counts as 1.
        /// </summary>
        public static decimal GetAreaUnitFactor(AreaUnit unit)
        {
            switch (unit)
            {
                case AreaUnit.Are:
                    return 100m;
                case AreaUnit.Decare:
                    return 1000m;
                case AreaUnit.Hectare:
                    return 10000m;
                default:
                    return decimal.One;
            }
        }

        public static decimal? ConvertArea(decimal? value, AreaUnit sourceUnit, AreaUnit targetUnit)
        {
            if (value == null)
            {
                return value;
            }

            // Equal units return the value without any arithmetic.
            if (sourceUnit == targetUnit)
            {
                return value;
            }

            var sourceFactor = GetAreaUnitFactor(sourceUnit);
            var targetFactor = GetAreaUnitFactor(targetUnit);
            // The factor is source size over target size: hectare to are is 10000 / 100 = 100, so
            // 2 ha becomes 200; are to hectare gives 0.01.
            var factor = sourceFactor / targetFactor;

            value = value * factor;
            return value;
        }
    }
}
