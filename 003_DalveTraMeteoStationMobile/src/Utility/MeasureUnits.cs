/*
 * Builds localized unit labels for station measurements and picks the label, or the numeric unit
 * code, for a given measurement kind. Refresh fills one enum-to-string dictionary per unit family
 * from the Measurement resources, in the instance's culture or the current UI culture. The static
 * lookups switch on MeasureType to choose a dictionary and key it with a unit taken from parsed
 * text, from settings, or from the UserPreferences defaults. GetMeasureUnitForValue and the
 * single-argument GetMeasureUnit read the shared Instance, while the other GetMeasureUnit
 * overloads and Get work on whichever instance they are given.
 */
using System.Globalization;
using DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Web.Models.Enum;
using DalveTra.MeteoStation.Web.Models.Settings;
using HydrostaticLevelUnit = DalveTra.MeteoStation.Web.Models.Enum.HydrostaticLevelUnit;
using VolumetricContentUnit = DalveTra.MeteoStation.Web.Models.Enum.VolumetricContentUnit;

namespace DalveTra.MeteoStation.Mobile.Utility
{
    using Measurement = DalveTra.MeteoStation.Localization.Text.Measurement;
    public class MeasureUnits
    {
        /// <summary>
        /// Built through the parameterless constructor, so its CultureInfo stays null and its
        /// labels come from the UI culture current when Refresh last ran. They stay in that
        /// language until Refresh is called again.
        /// </summary>
        public static MeasureUnits Instance { get; private set; } = new MeasureUnits();

        /// <summary>
        /// Null for instances made without a culture, which makes GetString fall back to
        /// CultureInfo.CurrentUICulture on every lookup.
        /// </summary>
        public CultureInfo CultureInfo { get; private set; }

        public Dictionary<TemperatureUnit, string> TemperatureUnits { get; private set; }

        public Dictionary<PrecipitationUnit, string> PrecipitationUnits { get; private set; }

        public Dictionary<SpeedUnit, string> SpeedUnits { get; private set; }

        /// <summary>
        /// Suffixes written after a wind direction value; the two cardinal forms map to empty
        /// strings so that a lookup succeeds but adds no suffix.
        /// </summary>
        public Dictionary<WindDirectionUnit, string> WindDirectionUnits { get; private set; }

        /// <summary>
        /// Display names of the wind direction units themselves, keyed like WindDirectionUnits but
        /// holding names rather than value suffixes.
        /// </summary>
        public Dictionary<WindDirectionUnit, string> WindDirectionUnitNames { get; private set; }

        public Dictionary<VolumetricContentUnit, string> VolumetricContentUnits { get; private set; }

        public Dictionary<HydrostaticLevelUnit, string> HydrostaticLevelUnits { get; private set; }

        public Dictionary<MeasureType, string> Units { get; private set; }

        public Dictionary<AreaUnit, string> AreaUnits { get; private set; }

        /// <summary>
        /// Unlike the other dictionaries this one has a public setter, but Refresh replaces
        /// whatever was assigned with a freshly built dictionary.
        /// </summary>
        public Dictionary<DurationUnit, string> DurationUnits { get; set; }

        public MeasureUnits()
        {
            Refresh();
        }

        /// <summary>
        /// The culture is stored before Refresh runs so that the first fill already uses it;
        /// swapping these two steps would build the first labels in the current UI culture instead.
        /// </summary>
        public MeasureUnits(CultureInfo cultureInfo)
        {
            CultureInfo = cultureInfo;
            Refresh();
        }

        private string GetString(string key)
        {
            // Resolved on each call rather than cached, so an instance without a culture follows
            // changes to CurrentUICulture whenever Refresh runs again.
            var cultureInfo = CultureInfo ?? CultureInfo.CurrentUICulture;
            // Keys are produced with nameof on the generated resource properties, so a resource
            // renamed in Measurement renames the key here too. ResourceManager.GetString returns
            // null for a key it cannot find.
            return Measurement.ResourceManager.GetString(key, cultureInfo);
        }

        /// <summary>
        /// Assigns a new dictionary to every property instead of editing the old ones, so code that
        /// kept a reference to an earlier dictionary keeps its earlier labels.
        /// </summary>
        public void Refresh()
        {
            TemperatureUnits = new Dictionary<TemperatureUnit, string>
            {
                { TemperatureUnit.Celsius, GetString(nameof(Measurement.TemperatureUnitCelsius)) },
                { TemperatureUnit.Fahrenheit, GetString(nameof(Measurement.TemperatureUnitFahrenheit)) }
            };
            PrecipitationUnits = new Dictionary<PrecipitationUnit, string>
            {
                { PrecipitationUnit.LitersPerMeterSquared, GetString(nameof(Measurement.PrecipitationUnitLitersPerMeterSquared)) },
                { PrecipitationUnit.MilimetersPerMeterSquared, GetString(nameof(Measurement.PrecipitationUnitMilimetersPerMeterSquared)) }
            };
            SpeedUnits = new Dictionary<SpeedUnit, string>
            {
                { SpeedUnit.KilometersPerHour, GetString(nameof(Measurement.SpeedUnitKilometersPerHour)) },
                { SpeedUnit.MetersPerSecond, GetString(nameof(Measurement.SpeedUnitMetersPerSecond)) }
            };
            WindDirectionUnits = new Dictionary<WindDirectionUnit, string>
            {
                { WindDirectionUnit.CardinalArrow, string.Empty },
                { WindDirectionUnit.Cardinal, string.Empty },
                { WindDirectionUnit.Degrees, GetString(nameof(Measurement.WindDirectionUnitDegrees)) }
            };
            WindDirectionUnitNames = new Dictionary<WindDirectionUnit, string>
            {
                { WindDirectionUnit.CardinalArrow, GetString(nameof(Measurement.WindDirectionUnitCardinalArrowName)) },
                { WindDirectionUnit.Cardinal, GetString(nameof(Measurement.WindDirectionUnitCardinalName)) },
                { WindDirectionUnit.Degrees, GetString(nameof(Measurement.WindDirectionUnitDegreesName)) }
            };
            // The two per-area units reuse the precipitation resource keys, so their labels are
            // the same as the matching PrecipitationUnits entries.
            VolumetricContentUnits = new Dictionary<VolumetricContentUnit, string>
            {
                { VolumetricContentUnit.LitersPerMeterSquared, GetString(nameof(Measurement.PrecipitationUnitLitersPerMeterSquared)) },
                { VolumetricContentUnit.MilimetersPerMeterSquared, GetString(nameof(Measurement.PrecipitationUnitMilimetersPerMeterSquared)) },
                { VolumetricContentUnit.Percent, GetString(nameof(Measurement.MeasureUnitPercents)) }
            };
            HydrostaticLevelUnits = new Dictionary<HydrostaticLevelUnit, string>
            {
                { HydrostaticLevelUnit.HeightMetre, GetString(nameof(Measurement.MeasureUnitLengthMetre)) },
                { HydrostaticLevelUnit.HeightDecimetre, GetString(nameof(Measurement.MeasureUnitLengthDecimetre)) },
                { HydrostaticLevelUnit.HeightCentimetre, GetString(nameof(Measurement.MeasureUnitLengthCentimetre)) },
                { HydrostaticLevelUnit.HeightMillimetre, GetString(nameof(Measurement.MeasureUnitLengthMillimetre)) },
                { HydrostaticLevelUnit.VolumeMetreCubic, GetString(nameof(Measurement.MeasureUnitVolumeMetreCubic)) }
            };
            // Several measure types share one label, such as the three voltage kinds or the
            // percentage kinds. The last five entries map to empty strings, so reading those keys
            // gives no label but does not throw.
            Units = new Dictionary<MeasureType, string>
            {
                { MeasureType.BatteryVoltage, GetString(nameof(Measurement.MeasureUnitVoltage)) },
                { MeasureType.SolarPanelVoltage, GetString(nameof(Measurement.MeasureUnitVoltage)) },
                { MeasureType.SupplyValue, GetString(nameof(Measurement.MeasureUnitVoltage)) },
                { MeasureType.SolarPanelPower, GetString(nameof(Measurement.MeasurePowerPerArea)) },
                { MeasureType.AirHumidity, GetString(nameof(Measurement.MeasureUnitPercents)) },
                { MeasureType.EarthHumidity, GetString(nameof(Measurement.MeasureUnitPercents)) },
                { MeasureType.LeafWetness, GetString(nameof(Measurement.MeasureUnitPercents)) },
                { MeasureType.AirPressure, GetString(nameof(Measurement.MeasureUnitHectopascal)) },
                { MeasureType.Lightness, GetString(nameof(Measurement.MeasureUnitLux)) },
                { MeasureType.SolarRadiation, GetString(nameof(Measurement.MeasureUnitEnergyPerArea)) },
                { MeasureType.SoilSalinity, GetString(nameof(Measurement.MeasureUnitVolumetricIonContent)) },
                { MeasureType.Duration, GetString(nameof(Measurement.MeasureUnitDurationHour)) },
                { MeasureType.ParticulateMatterSize, GetString(nameof(Measurement.MeasureUnitLengthMicrometre)) },
                { MeasureType.ParticulateMatterConcentration, GetString(nameof(Measurement.MeasureUnitParticulatesConcentrationMass)) },
                { MeasureType.ChemicalSubstranceConcentration, GetString(nameof(Measurement.MeasureUnitDimensionlessConcentrationPartsPerMillion)) },
                { MeasureType.CloudCoverPercents, GetString(nameof(Measurement.MeasureUnitPercents)) },
                { MeasureType.RelativeHumidityMin, GetString(nameof(Measurement.MeasureUnitPercents)) },
                { MeasureType.RelativeHumidityMax, GetString(nameof(Measurement.MeasureUnitPercents)) },
                { MeasureType.SoilConductivity, GetString(nameof(Measurement.MeasureUnitElectricalConductivity)) },
                { MeasureType.FlowRate, string.Empty },
                { MeasureType.Flow, string.Empty },
                { MeasureType.SoilMedSuction, string.Empty },
                { MeasureType.WaterContent, string.Empty },
                { MeasureType.UvIndex, string.Empty }
            };
            AreaUnits = new Dictionary<AreaUnit, string>
            {
                { AreaUnit.Decare, GetString(nameof(Measurement.MeasureUnitAreaDecare)) },
                { AreaUnit.Hectare, GetString(nameof(Measurement.MeasureUnitAreaHectare)) }
            };
            DurationUnits = new Dictionary<DurationUnit, string>
            {
                { DurationUnit.Second, GetString(nameof(Measurement.MeasureUnitDurationSecond)) },
                { DurationUnit.Minute, GetString(nameof(Measurement.MeasureUnitDurationMinute)) },
                { DurationUnit.Hour, GetString(nameof(Measurement.MeasureUnitDurationHour)) }
            };
        }

        /// <summary>
        /// Here value holds a unit code as text, not a measurement. If the text parses as an int,
        /// it is cast to the family's enum and used as the key; otherwise the user default applies.
        /// For AirTemperature, "abc" or null fails int.TryParse and selects
        /// UserPreferences.DefaultTemperatureUnit. A number that parses but is not a key in the
        /// chosen dictionary makes the indexer throw KeyNotFoundException.
        /// </summary>
        public static string GetMeasureUnitForValue(MeasureType measureType, string value)
        {
            // Null keeps "no unit code given" apart from a real code of 0, which is a valid parsed
            // value and is used as a key.
            var intValue = int.TryParse(value, out var number) ? number : (int?)null;
            switch (measureType)
            {
                case MeasureType.BatteryVoltage:
                case MeasureType.SupplyValue:
                case MeasureType.SolarPanelPower:
                case MeasureType.AirHumidity:
                case MeasureType.EarthHumidity:
                case MeasureType.LeafWetness:
                case MeasureType.AirPressure:
                case MeasureType.Lightness:
                case MeasureType.SolarRadiation:
                case MeasureType.SoilSalinity:
                case MeasureType.ChemicalSubstranceConcentration:
                case MeasureType.ParticulateMatterSize:
                case MeasureType.ParticulateMatterConcentration:
                case MeasureType.CloudCoverPercents:
                    // These kinds have a single fixed label, so value is ignored and Units is read
                    // directly.
                    return Instance.Units[measureType];
                case MeasureType.Duration:
                    // Casting the nullable int to a nullable enum keeps null as null, so the
                    // default is used only when parsing failed. With "0", the key is
                    // (DurationUnit)0 and no default is used.
                    return Instance.DurationUnits[(DurationUnit?)intValue ?? UserPreferences.DefaultDurationUnit];
                case MeasureType.HydrostaticLevel:
                    return Instance.HydrostaticLevelUnits[(HydrostaticLevelUnit?)intValue ?? UserPreferences.DefaultHydrostaticLevelUnit];
                case MeasureType.SoilWaterContent:
                    return Instance.VolumetricContentUnits[(VolumetricContentUnit?)intValue ?? UserPreferences.DefaultVolumetricContentUnit];
                case MeasureType.AirTemperature:
                case MeasureType.DewPoint:
                case MeasureType.EarthTemperature:
                case MeasureType.LeafTemperature:
                case MeasureType.WaterTemperature:
                case MeasureType.MinimumAirTemperature:
                case MeasureType.MaximumAirTemperature:
                case MeasureType.WetBulb:
                    return Instance.TemperatureUnits[(TemperatureUnit?)intValue ?? UserPreferences.DefaultTemperatureUnit];
                case MeasureType.Precipitation:
                case MeasureType.PrecipitationIntensity:
                case MeasureType.Evapotranspiration:
                    return Instance.PrecipitationUnits[(PrecipitationUnit?)intValue ?? UserPreferences.DefaultPrecipitationUnit];
                case MeasureType.WindSpeed:
                    return Instance.SpeedUnits[(SpeedUnit?)intValue ?? UserPreferences.DefaultWindSpeedUnit];
                case MeasureType.WindDirection:
                    return Instance.WindDirectionUnits[(WindDirectionUnit?)intValue ?? UserPreferences.DefaultWindDirectionUnit];
            }
            // Measure types with no case, such as FlowRate or UvIndex, give an empty label.
            return "";
        }

        /// <summary>
        /// Chooses a label from the user's unit settings instead of from parsed text. When settings
        /// is null, each ?. access yields null and the matching UserPreferences default is used, so
        /// the method still returns a label for every listed kind.
        /// </summary>
        public static string GetMeasureUnit(
            MeasureUnits instance,
            MeasureType measureType,
            MeasureUnitSettingsModel settings)
        {
            switch (measureType)
            {
                case MeasureType.BatteryVoltage:
                case MeasureType.SupplyValue:
                case MeasureType.SolarPanelPower:
                case MeasureType.AirHumidity:
                case MeasureType.EarthHumidity:
                case MeasureType.LeafWetness:
                case MeasureType.AirPressure:
                case MeasureType.Lightness:
                case MeasureType.SolarRadiation:
                case MeasureType.SoilSalinity:
                case MeasureType.ChemicalSubstranceConcentration:
                case MeasureType.ParticulateMatterSize:
                case MeasureType.ParticulateMatterConcentration:
                case MeasureType.CloudCoverPercents:
                    // The same fixed-label kinds as in GetMeasureUnitForValue, read from the given
                    // instance so that its culture applies.
                    return instance.Units[measureType];
                case MeasureType.Duration:
                    // Duration never reads settings and always uses the default duration unit.
                    return instance.DurationUnits[UserPreferences.DefaultDurationUnit];
                case MeasureType.HydrostaticLevel:
                    return instance.HydrostaticLevelUnits[
                        settings?.HydrostaticLevelUnit ?? UserPreferences.DefaultHydrostaticLevelUnit];
                case MeasureType.SoilWaterContent:
                    return instance.VolumetricContentUnits[
                        settings?.VolumetricContentUnit ?? UserPreferences.DefaultVolumetricContentUnit];
                case MeasureType.AirTemperature:
                case MeasureType.DewPoint:
                case MeasureType.EarthTemperature:
                case MeasureType.LeafTemperature:
                case MeasureType.WaterTemperature:
                case MeasureType.MinimumAirTemperature:
                case MeasureType.MaximumAirTemperature:
                case MeasureType.WetBulb:
                    return instance.TemperatureUnits[
                        settings?.TemperatureUnit ?? UserPreferences.DefaultTemperatureUnit];
                case MeasureType.Precipitation:
                case MeasureType.PrecipitationIntensity:
                case MeasureType.Evapotranspiration:
                    return instance.PrecipitationUnits[
                        settings?.PrecipitationUnit ?? UserPreferences.DefaultPrecipitationUnit];
                case MeasureType.WindSpeed:
                    return instance.SpeedUnits[
                        settings?.WindSpeedUnit ?? UserPreferences.DefaultWindSpeedUnit];
                case MeasureType.WindDirection:
                    return instance.WindDirectionUnits[
                        settings?.WindDirectionUnit ?? UserPreferences.DefaultWindDirectionUnit];
            }
            return "";
        }

        /// <summary>
        /// Unwraps the settings held by the preferences. Null preferences pass null settings on,
        /// which leads to the defaults.
        /// </summary>
        public static string GetMeasureUnit(
            MeasureUnits instance,
            MeasureType measureType,
            UserPreferences userPreferences = null)
        {
            return GetMeasureUnit(instance, measureType, userPreferences?.MeasureUnitSettings);
        }

        /// <summary>
        /// Passes this instance, so an instance built with its own culture returns labels in that
        /// culture rather than those of the shared Instance.
        /// </summary>
        public string Get(MeasureType measureType, UserPreferences userPreferences = null)
        {
            return GetMeasureUnit(this, measureType, userPreferences);
        }

        public string Get(MeasureType measureType, MeasureUnitSettingsModel settings)
        {
            return GetMeasureUnit(this, measureType, settings);
        }

        /// <summary>
        /// Same lookup as the instance overload, run on the shared Instance and its culture-less
        /// labels.
        /// </summary>
        public static string GetMeasureUnit(MeasureType measureType, UserPreferences userPreferences = null)
        {
            return GetMeasureUnit(Instance, measureType, userPreferences);
        }

        /// <summary>
        /// Returns the numeric unit code chosen for a measure type, using the same
        /// settings-or-default rules as GetMeasureUnit. Passing that code as text to
        /// GetMeasureUnitForValue gives the label GetMeasureUnit returns on Instance: with no
        /// settings, AirTemperature yields (int)DefaultTemperatureUnit, and its text selects that
        /// same TemperatureUnits entry.
        /// </summary>
        public static int? GetMeasureUnitValue(
            MeasureType measureType,
            UserPreferences userPreferences = null)
        {
            return GetMeasureUnitValue(measureType, userPreferences?.MeasureUnitSettings);
        }

        /// <summary>
        /// Each branch casts the chosen enum to int. The ?? inside the parentheses picks the
        /// setting or the default before the cast, so null settings still give a code.
        /// </summary>
        public static int? GetMeasureUnitValue(
            MeasureType measureType,
            MeasureUnitSettingsModel measureUnitSettings = null)
        {
            switch (measureType)
            {
                case MeasureType.BatteryVoltage:
                case MeasureType.SupplyValue:
                case MeasureType.SolarPanelPower:
                case MeasureType.AirHumidity:
                case MeasureType.EarthHumidity:
                case MeasureType.LeafWetness:
                case MeasureType.AirPressure:
                case MeasureType.Lightness:
                case MeasureType.SolarRadiation:
                case MeasureType.SoilSalinity:
                case MeasureType.ChemicalSubstranceConcentration:
                case MeasureType.ParticulateMatterSize:
                case MeasureType.ParticulateMatterConcentration:
                case MeasureType.CloudCoverPercents:
                    // Null means the kind has a fixed unit with no code to choose, which matches
                    // GetMeasureUnitForValue ignoring its text for these kinds.
                    return null;
                case MeasureType.Duration:
                    // As in GetMeasureUnit, Duration ignores the settings and reports the default
                    // code.
                    return (int)UserPreferences.DefaultDurationUnit;
                case MeasureType.HydrostaticLevel:
                    return (int)(measureUnitSettings?.HydrostaticLevelUnit ??
                                 UserPreferences.DefaultHydrostaticLevelUnit);
                case MeasureType.SoilWaterContent:
                    return (int)(measureUnitSettings?.VolumetricContentUnit ??
                                 UserPreferences.DefaultVolumetricContentUnit);
                case MeasureType.AirTemperature:
                case MeasureType.DewPoint:
                case MeasureType.EarthTemperature:
                case MeasureType.LeafTemperature:
                case MeasureType.WaterTemperature:
                case MeasureType.MinimumAirTemperature:
                case MeasureType.MaximumAirTemperature:
                case MeasureType.WetBulb:
                    return (int)(measureUnitSettings?.TemperatureUnit ?? UserPreferences.DefaultTemperatureUnit);
                case MeasureType.Precipitation:
                case MeasureType.PrecipitationIntensity:
                case MeasureType.Evapotranspiration:
                    return (int)(measureUnitSettings?.PrecipitationUnit ?? UserPreferences.DefaultPrecipitationUnit);
                case MeasureType.WindSpeed:
                    return (int)(measureUnitSettings?.WindSpeedUnit ?? UserPreferences.DefaultWindSpeedUnit);
                case MeasureType.WindDirection:
                    return (int)(measureUnitSettings?.WindDirectionUnit ?? UserPreferences.DefaultWindDirectionUnit);
            }

            // Measure types with no case have no unit code.
            return null;
        }
    }
}
