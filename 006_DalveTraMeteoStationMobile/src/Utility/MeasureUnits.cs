/*
 * Builds localized unit labels for weather measure types and picks the label, or the numeric unit
 * code, to show for a given measure. Refresh fills every lookup table from the Measurement
 * resource manager, using this object's culture or, when that is null, the current UI culture. A
 * shared static Instance, created with no culture, serves the static lookups that take no
 * instance. Each lookup splits measure types into fixed-unit types, read from Units, and types
 * with a selectable unit (temperature, precipitation, speed, wind direction, volumetric content,
 * hydrostatic level), whose unit comes from parsed text, user settings or the UserPreferences
 * defaults. The overloads that take UserPreferences unwrap its MeasureUnitSettings and pass it to
 * the settings-based versions.
 */
using DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Web.Models.Enum;
using DalveTra.MeteoStation.Web.Models.Settings;
using System.Collections.Generic;
using System.Globalization;

namespace DalveTra.MeteoStation.Mobile.Utility
{
    /// <summary>
    /// Each object holds its own culture and tables; the static Instance is the one read by
    /// GetMeasureUnitForValue and by the static overloads without an instance argument.
    /// </summary>
    public class MeasureUnits
    {
        // Static
        public static MeasureUnits Instance { get; private set; } = new MeasureUnits();

        // Properties
        public CultureInfo CultureInfo { get; private set; }
        /// <summary>
        /// Refresh replaces this and every other table with a new dictionary, so a reference taken
        /// earlier keeps the older labels.
        /// </summary>
        public Dictionary<TemperatureUnit, string> TemperatureUnits { get; private set; }
        public Dictionary<PrecipitationUnit, string> PrecipitationUnits { get; private set; }
        public Dictionary<SpeedUnit, string> SpeedUnits { get; private set; }
        /// <summary>
        /// Suffix written after a wind direction value, as distinct from the format names held in
        /// WindDirectionUnitNames.
        /// </summary>
        public Dictionary<WindDirectionUnit, string> WindDirectionUnits { get; private set; }
        public Dictionary<WindDirectionUnit, string> WindDirectionUnitNames { get; private set; }
        public Dictionary<VolumetricContentUnit, string> VolumetricContentUnits { get; private set; }
        public Dictionary<HydrostaticLevelUnit, string> HydrostaticLevelUnits { get; private set; }
        /// <summary>
        /// One label per fixed-unit measure type; the fixed-unit switch cases below index this
        /// table directly by the measure type.
        /// </summary>
        public Dictionary<MeasureType, string> Units { get; private set; }
        public Dictionary<AreaUnit, string> AreaUnits { get; private set; }

        // Consturctors
        public MeasureUnits()
        {
            // CultureInfo stays null here, so each Refresh resolves labels in the UI culture
            // current at that moment; labels do not follow a later culture change until Refresh
            // runs again.
            Refresh();
        }

        public MeasureUnits(CultureInfo cultureInfo)
        {
            // Set before Refresh because Refresh reads it through GetString; in the reverse order
            // the first labels would load in the UI culture.
            CultureInfo = cultureInfo;
            Refresh();
        }

        // Methods
        private string GetString(string key)
        {
            // A null CultureInfo defers to the UI culture current at this call.
            CultureInfo ci = CultureInfo ?? CultureInfo.CurrentUICulture;
            // ResourceManager returns null for a key it cannot find, and that null is then stored
            // as the label.
            return Measurement.ResourceManager.GetString(key, ci);
        }

        /// <summary>
        /// Each table is built completely before it is assigned, but the tables are assigned one
        /// after another rather than all at once.
        /// </summary>
        public void Refresh()
        {
            TemperatureUnits = new Dictionary<TemperatureUnit, string>
            {
                { TemperatureUnit.Celsius, GetString("TemperatureUnitCelsius") },
                { TemperatureUnit.Fahrenheit, GetString("TemperatureUnitFahrenheit") }
            };

            PrecipitationUnits = new Dictionary<PrecipitationUnit, string>
            {
                { PrecipitationUnit.LitersPerMeterSquared, GetString("PrecipitationUnitLitersPerMeterSquared") },
                { PrecipitationUnit.MilimetersPerMeterSquared, GetString("PrecipitationUnitMilimetersPerMeterSquared") }
            };

            SpeedUnits = new Dictionary<SpeedUnit, string>
            {
                { SpeedUnit.KilometersPerHour, GetString("SpeedUnitKilometersPerHour") },
                { SpeedUnit.MetersPerSecond, GetString("SpeedUnitMetersPerSecond") }
            };

            // Both cardinal formats map to an empty string, so looking them up yields "" rather
            // than a missing-key exception.
            WindDirectionUnits = new Dictionary<WindDirectionUnit, string>
            {
                { WindDirectionUnit.CardinalArrow, string.Empty },
                { WindDirectionUnit.Cardinal, string.Empty },
                { WindDirectionUnit.Degress, GetString("WindDirectionUnitDegrees") }
            };

            // Names for the three formats themselves, every one read from resources, unlike the
            // suffix table above.
            WindDirectionUnitNames = new Dictionary<WindDirectionUnit, string>
            {
                { WindDirectionUnit.CardinalArrow, GetString("WindDirectionUnitCardinalArrowName") },
                { WindDirectionUnit.Cardinal, GetString("WindDirectionUnitCardinalName") },
                { WindDirectionUnit.Degress, GetString("WindDirectionUnitDegreesName") }
            };

            // The two volume-per-area entries reuse the precipitation keys, so in any culture they
            // show the same text as PrecipitationUnits.
            VolumetricContentUnits = new Dictionary<VolumetricContentUnit, string>
            {
                { VolumetricContentUnit.LitersPerMetreSquared, GetString("PrecipitationUnitLitersPerMeterSquared") },
                { VolumetricContentUnit.MilimetersPerMetreSquared, GetString("PrecipitationUnitMilimetersPerMeterSquared") },
                { VolumetricContentUnit.Percentage, GetString("MeasureUnitPercents") }
            };

            HydrostaticLevelUnits = new Dictionary<HydrostaticLevelUnit, string>
            {
                { HydrostaticLevelUnit.Metre, GetString("MeasureUnitLengthMetre") },
                { HydrostaticLevelUnit.Decimetre, GetString("MeasureUnitLengthDecimetre") },
                { HydrostaticLevelUnit.Centimetre, GetString("MeasureUnitLengthCentimetre") },
                { HydrostaticLevelUnit.Millimetre, GetString("MeasureUnitLengthMillimetre") },
                { HydrostaticLevelUnit.Mililiter, GetString("MeasureUnitVolumeMetreCubic") },
            };

            // Battery and SolarBattery share the voltage key, and Humidity, SoilWater and
            // BatteryLevel share the percent key, so each group always shows identical text.
            Units = new Dictionary<MeasureType, string>
            {
                { MeasureType.Battery, GetString("MeasureUnitVoltage") },
                { MeasureType.SolarBattery, GetString("MeasureUnitVoltage") },
                { MeasureType.SolarRadiation, GetString("MeasurePowerPerArea") },
                { MeasureType.Humidity, GetString("MeasureUnitPercents") },
                { MeasureType.SoilWater, GetString("MeasureUnitPercents") },
                { MeasureType.BatteryLevel, GetString("MeasureUnitPercents") },
                { MeasureType.AtmosfericPressure, GetString("MeasureUnitHectopascal") },
                { MeasureType.IlluminanceLevel, GetString("MeasureUnitLux") },
                { MeasureType.SolarInsolation, GetString("MeasureUnitEnergyPerArea") },
                { MeasureType.IonContent, GetString("MeasureUnitVolumetricIonContent") },
                { MeasureType.ParticulatesConcentrationMassPM2p5, GetString("MeasureUnitParticulatesConcentrationMass") },
                { MeasureType.ParticulatesConcentrationMassPM10, GetString("MeasureUnitParticulatesConcentrationMass") },
                { MeasureType.DimensionlessConcentrationCarbonMonoxide, GetString("MeasureUnitDimensionlessConcentrationPartsPerMillion") }
            };

            AreaUnits = new Dictionary<AreaUnit, string>
            {
                { AreaUnit.Decare, GetString("MeasureUnitAreaDecare") },
                { AreaUnit.Hectare, GetString("MeasureUnitAreaHectare") }
            };
        }

        // Measure unit get value
        // By measure type - user preferences
        public static string GetMeasureUnitForValue(MeasureType measureType, string value)
        {
            // value carries a unit's numeric enum code as text, not a measurement; the parsed code
            // picks the unit, and the user default fills in when no code can be parsed.
            int intValue;
            int? intNullableValue = null;

            // TryParse fails for null, empty or non-numeric text and leaves intNullableValue null;
            // e.g. "1" gives 1, "abc" gives null.
            if (int.TryParse(value, out intValue))
                intNullableValue = intValue;

            switch (measureType)
            {
                case MeasureType.Battery:
                case MeasureType.SolarBattery:
                case MeasureType.SolarRadiation:
                case MeasureType.Humidity:
                case MeasureType.SoilWater:
                case MeasureType.BatteryLevel:
                case MeasureType.AtmosfericPressure:
                case MeasureType.IlluminanceLevel:
                case MeasureType.SolarInsolation:
                case MeasureType.IonContent:
                case MeasureType.ParticulatesConcentrationMassPM2p5:
                case MeasureType.ParticulatesConcentrationMassPM10:
                case MeasureType.DimensionlessConcentrationCarbonMonoxide:
                    {
                        // Reads the static Instance, so labels come from its culture whatever the
                        // caller's culture is.
                        return Instance.Units[measureType];
                    };

                case MeasureType.HydrosatticLevel:
                    {
                        // Casting a null int? yields a null enum, so the default applies only when
                        // parsing failed; a parsed code with no table entry, such as 99, is still
                        // cast and makes the indexer throw KeyNotFoundException.
                        HydrostaticLevelUnit? hydrostaticLevelUnit = (HydrostaticLevelUnit?)intNullableValue;
                        return Instance.HydrostaticLevelUnits[hydrostaticLevelUnit ?? UserPreferences.DefaultHydrostaticLevelUnit];
                    };

                case MeasureType.VolumetricContent:
                    {
                        VolumetricContentUnit? volumetricContentUnit = (VolumetricContentUnit?)intNullableValue;

                        return Instance.VolumetricContentUnits[volumetricContentUnit ?? UserPreferences.DefaultVolumetricContentUnit];
                    };

                case MeasureType.Temperature:
                case MeasureType.GroundTemperature:
                case MeasureType.RadiationBalance:
                case MeasureType.WindChill:
                    {
                        // All four temperature-like types share one unit; e.g. "abc" falls back to
                        // DefaultTemperatureUnit before the lookup.
                        TemperatureUnit? temperatureUnit = (TemperatureUnit?)intNullableValue;
                        return Instance.TemperatureUnits[temperatureUnit ?? UserPreferences.DefaultTemperatureUnit];
                    };

                case MeasureType.Precipitation:
                case MeasureType.PrecipitationIntensity:
                case MeasureType.PrecipitationIntensity1Minute:
                    {
                        PrecipitationUnit? precipitationUnit = (PrecipitationUnit?)intNullableValue;
                        return Instance.PrecipitationUnits[precipitationUnit ?? UserPreferences.DefaultPrecipitationUnit];
                    };

                case MeasureType.WindSpeed:
                    {
                        SpeedUnit? windSpeedUnit = (SpeedUnit?)intNullableValue;
                        // Same parse-or-default pattern; an unparsed value picks
                        // DefaultWindSpeedUnit.
                        return Instance.SpeedUnits[windSpeedUnit ?? UserPreferences.DefaultWindSpeedUnit];
                    };

                case MeasureType.WindDirection:
                    {
                        WindDirectionUnit? windDirectionUnit = (WindDirectionUnit?)intNullableValue;
                        return Instance.WindDirectionUnits[windDirectionUnit ?? UserPreferences.DefaultWindDirectionUnit];
                    };

                default:
                    {
                        // Measure types not listed in any case get an empty label instead of an
                        // exception.
                        return "";
                    }
            };
        }

        // By user settings
        public static string GetMeasureUnit(MeasureUnits instance, MeasureType measureType, MeasureUnitSettingsModel settings)
        {
            // Same grouping as GetMeasureUnitForValue, but the unit comes from the settings model;
            // instance must be non-null for every listed type, since only the default case leaves
            // it untouched.
            switch (measureType)
            {
                case MeasureType.Battery:
                case MeasureType.SolarBattery:
                case MeasureType.SolarRadiation:
                case MeasureType.Humidity:
                case MeasureType.SoilWater:
                case MeasureType.BatteryLevel:
                case MeasureType.AtmosfericPressure:
                case MeasureType.IlluminanceLevel:
                case MeasureType.SolarInsolation:
                case MeasureType.IonContent:
                case MeasureType.ParticulatesConcentrationMassPM2p5:
                case MeasureType.ParticulatesConcentrationMassPM10:
                case MeasureType.DimensionlessConcentrationCarbonMonoxide:
                    {
                        // Fixed-unit types ignore settings entirely.
                        return instance.Units[measureType];
                    };

                case MeasureType.HydrosatticLevel:
                    {
                        // A null settings makes settings?. yield null, so with no settings the
                        // label for DefaultHydrostaticLevelUnit is returned.
                        HydrostaticLevelUnit unit = settings?.HydrostaticLevelUnit ?? UserPreferences.DefaultHydrostaticLevelUnit;

                        return instance.HydrostaticLevelUnits[unit];
                    };

                case MeasureType.VolumetricContent:
                    {
                        VolumetricContentUnit unit = settings?.VolumetricContentUnit ?? UserPreferences.DefaultVolumetricContentUnit;

                        return instance.VolumetricContentUnits[unit];
                    };

                case MeasureType.Temperature:
                case MeasureType.GroundTemperature:
                case MeasureType.RadiationBalance:
                case MeasureType.WindChill:
                    {
                        // Temperature, ground temperature, radiation balance and wind chill all
                        // read the single TemperatureUnit setting.
                        TemperatureUnit unit = settings?.TemperatureUnit ?? UserPreferences.DefaultTemperatureUnit;

                        return instance.TemperatureUnits[unit];
                    };

                case MeasureType.Precipitation:
                case MeasureType.PrecipitationIntensity:
                case MeasureType.PrecipitationIntensity1Minute:
                    {
                        PrecipitationUnit unit = settings?.PrecipitationUnit ?? UserPreferences.DefaultPrecipitationUnit;

                        return instance.PrecipitationUnits[unit];
                    };

                case MeasureType.WindSpeed:
                    {
                        SpeedUnit unit = settings?.WindSpeedUnit ?? UserPreferences.DefaultWindSpeedUnit;

                        return instance.SpeedUnits[unit];
                    };

                case MeasureType.WindDirection:
                    {
                        WindDirectionUnit unit = settings?.WindDirectionUnit ?? UserPreferences.DefaultWindDirectionUnit;

                        // Returns an empty string for either cardinal format, as the
                        // WindDirectionUnits table defines.
                        return instance.WindDirectionUnits[unit];
                    };

                default:
                    {
                        // Unlisted measure types yield an empty label here too.
                        return "";
                    }
            };
        }

        public static string GetMeasureUnit(MeasureUnits instance, MeasureType measureType, UserPreferences userPreferences = null)
        {
            // A null userPreferences passes null settings on, so every selectable unit falls back
            // to its UserPreferences default.
            return GetMeasureUnit(instance, measureType, userPreferences?.MeasureUnitSettings);
        }

        public string Get(MeasureType measureType, UserPreferences userPreferences = null)
        {
            // Uses this object's own culture-specific tables rather than the static Instance.
            return GetMeasureUnit(this, measureType, userPreferences);
        }

        public string Get(MeasureType measureType, MeasureUnitSettingsModel settings)
        {
            return GetMeasureUnit(this, measureType, settings);
        }

        public static string GetMeasureUnit(MeasureType measureType, UserPreferences userPreferences = null)
        {
            // Shorthand bound to the shared Instance and its culture.
            return GetMeasureUnit(Instance, measureType, userPreferences);
        }

        public static int? GetMeasureUnitValue(MeasureType measureType, UserPreferences userPreferences = null)
        {
            // Unwraps the settings and defers; null preferences mean defaults throughout.
            return GetMeasureUnitValue(measureType, userPreferences?.MeasureUnitSettings);
        }

        public static int? GetMeasureUnitValue(MeasureType measureType, MeasureUnitSettingsModel measureUnitSettings = null)
        {
            // Returns the selected unit as its numeric enum code instead of a label, in the form
            // GetMeasureUnitForValue accepts back as text.
            switch (measureType)
            {
                case MeasureType.Battery:
                case MeasureType.SolarBattery:
                case MeasureType.SolarRadiation:
                case MeasureType.Humidity:
                case MeasureType.SoilWater:
                case MeasureType.BatteryLevel:
                case MeasureType.AtmosfericPressure:
                case MeasureType.IlluminanceLevel:
                case MeasureType.SolarInsolation:
                case MeasureType.IonContent:
                case MeasureType.ParticulatesConcentrationMassPM2p5:
                case MeasureType.ParticulatesConcentrationMassPM10:
                case MeasureType.DimensionlessConcentrationCarbonMonoxide:
                    {
                        // Null means the type has no user-selectable unit.
                        return null;
                    };

                case MeasureType.HydrosatticLevel:
                    {
                        return (int?)(measureUnitSettings?.HydrostaticLevelUnit ?? UserPreferences.DefaultHydrostaticLevelUnit);
                    };

                case MeasureType.VolumetricContent:
                    {
                        return (int?)(measureUnitSettings?.VolumetricContentUnit ?? UserPreferences.DefaultVolumetricContentUnit);
                    };

                case MeasureType.Temperature:
                case MeasureType.GroundTemperature:
                case MeasureType.RadiationBalance:
                case MeasureType.WindChill:
                    {
                        // E.g. Temperature with null settings returns (int)DefaultTemperatureUnit.
                        return (int?)(measureUnitSettings?.TemperatureUnit ?? UserPreferences.DefaultTemperatureUnit);
                    };

                case MeasureType.Precipitation:
                case MeasureType.PrecipitationIntensity:
                case MeasureType.PrecipitationIntensity1Minute:
                    {
                        return (int?)(measureUnitSettings?.PrecipitationUnit ?? UserPreferences.DefaultPrecipitationUnit);
                    };

                case MeasureType.WindSpeed:
                    {
                        return (int?)(measureUnitSettings?.WindSpeedUnit ?? UserPreferences.DefaultWindSpeedUnit);
                    };

                case MeasureType.WindDirection:
                    {
                        return (int?)(measureUnitSettings?.WindDirectionUnit ?? UserPreferences.DefaultWindDirectionUnit);
                    };

                default:
                    {
                        // Unknown types also return null, as fixed-unit types do, so the result
                        // alone does not tell the two apart.
                        return null;
                    }
            };
        }
    };
}
