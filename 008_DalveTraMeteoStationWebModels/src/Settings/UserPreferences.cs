/*
 * Holds a user's common and unit settings and the built-in default unit for each unit type.
 * IsDefaultUnit finds the default for its argument from the argument's runtime enum type.
 * MeasureUnitSettingsModel.Validate uses these defaults in place of undefined values.
 */
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Web.Models.Settings
{
    public class UserPreferences
    {
        /// <summary>
        /// Matches the runtime type of unit against seven unit enums and compares it with that
        /// type's default. Any other enum type returns false, DurationUnit included even when it
        /// equals DefaultDurationUnit.
        /// </summary>
        public static bool IsDefaultUnit<TEnum>(TEnum unit)
            where TEnum : System.Enum
        {
            // Equals on an enum compares both type and value, so a precipitation unit can never
            // match a default of another enum.
            if ((unit is PrecipitationUnit) && unit.Equals(DefaultPrecipitationUnit))
                return true;
            if ((unit is TemperatureUnit) && unit.Equals(DefaultTemperatureUnit))
                return true;
            if ((unit is SpeedUnit) && unit.Equals(DefaultWindSpeedUnit))
                return true;
            if ((unit is WindDirectionUnit) && unit.Equals(DefaultWindDirectionUnit))
                return true;
            if ((unit is VolumetricContentUnit) && unit.Equals(DefaultVolumetricContentUnit))
                return true;
            if ((unit is HydrostaticLevelUnit) && unit.Equals(DefaultHydrostaticLevelUnit))
                return true;
            if ((unit is AreaUnit) && unit.Equals(DefaultAreaUnit))
                return true;
            return false;
        }

        public static readonly PrecipitationUnit DefaultPrecipitationUnit = PrecipitationUnit.LitersPerMeterSquared;

        public static readonly TemperatureUnit DefaultTemperatureUnit = TemperatureUnit.Celsius;

        public static readonly SpeedUnit DefaultWindSpeedUnit = SpeedUnit.MetersPerSecond;

        public static readonly WindDirectionUnit DefaultWindDirectionUnit = WindDirectionUnit.CardinalArrow;

        public static readonly VolumetricContentUnit DefaultVolumetricContentUnit = VolumetricContentUnit.LitersPerMeterSquared;

        public static readonly HydrostaticLevelUnit DefaultHydrostaticLevelUnit = HydrostaticLevelUnit.HeightCentimetre;

        public static readonly AreaUnit DefaultAreaUnit = AreaUnit.Decare;

        public static readonly DurationUnit DefaultDurationUnit = DurationUnit.Hour;

        /// <summary>
        /// Left null by the parameterless constructor, as is MeasureUnitSettings.
        /// </summary>
        public CommonSettingsModel CommonSettings { get; set; }

        public MeasureUnitSettingsModel MeasureUnitSettings { get; set; }

        public UserPreferences()
        {
        }
    }
}
