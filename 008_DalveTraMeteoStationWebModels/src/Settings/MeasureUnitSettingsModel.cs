/*
 * Holds one chosen unit per measured quantity. Validate repairs the model in place: each property
 * that holds a value its enum does not declare, such as an integer cast in from outside, is
 * replaced by the matching default from UserPreferences. The copy constructor lets a caller
 * validate a duplicate and leave the source unchanged.
 */
using DalveTra.MeteoStation.Web.Models.Enum;
using System;

namespace DalveTra.MeteoStation.Web.Models.Settings
{
    public class MeasureUnitSettingsModel
    {
        public TemperatureUnit TemperatureUnit { get; set; }

        public PrecipitationUnit PrecipitationUnit { get; set; }

        public SpeedUnit WindSpeedUnit { get; set; }

        public WindDirectionUnit WindDirectionUnit { get; set; }

        public VolumetricContentUnit VolumetricContentUnit { get; set; }

        public HydrostaticLevelUnit HydrostaticLevelUnit { get; set; }

        public AreaUnit AreaUnit { get; set; }

        public MeasureUnitSettingsModel() { }

        /// <summary>
        /// Copies all seven units one by one; a null model throws a NullReferenceException on the
        /// first read.
        /// </summary>
        public MeasureUnitSettingsModel(MeasureUnitSettingsModel model)
        {
            this.TemperatureUnit = model.TemperatureUnit;
            this.PrecipitationUnit = model.PrecipitationUnit;
            this.WindSpeedUnit = model.WindSpeedUnit;
            this.WindDirectionUnit = model.WindDirectionUnit;
            this.AreaUnit = model.AreaUnit;
            this.VolumetricContentUnit = model.VolumetricContentUnit;
            this.HydrostaticLevelUnit = model.HydrostaticLevelUnit;
        }

        /// <summary>
        /// Mutates this instance and returns it, so a call can be chained, as in new
        /// MeasureUnitSettingsModel(m).Validate().
        /// </summary>
        public MeasureUnitSettingsModel Validate()
        {
            this.TemperatureUnit = ValidateUnit(this.TemperatureUnit, UserPreferences.DefaultTemperatureUnit);
            this.PrecipitationUnit = ValidateUnit(this.PrecipitationUnit, UserPreferences.DefaultPrecipitationUnit);
            this.WindSpeedUnit = ValidateUnit(this.WindSpeedUnit, UserPreferences.DefaultWindSpeedUnit);
            this.WindDirectionUnit = ValidateUnit(this.WindDirectionUnit, UserPreferences.DefaultWindDirectionUnit);
            this.VolumetricContentUnit = ValidateUnit(this.VolumetricContentUnit, UserPreferences.DefaultVolumetricContentUnit);
            this.HydrostaticLevelUnit = ValidateUnit(this.HydrostaticLevelUnit, UserPreferences.DefaultHydrostaticLevelUnit);
            this.AreaUnit = ValidateUnit(this.AreaUnit, UserPreferences.DefaultAreaUnit);
            return this;
        }

        /// <summary>
        /// The generic enum constraint lets one helper serve all seven unit types, and each default
        /// is passed with the same type as the value.
        /// </summary>
        private static T ValidateUnit<T>(T value, T defaultValue)
            where T : System.Enum
        {
            // A declared member is kept; a raw number such as (TemperatureUnit)999 fails this
            // check, so the default is returned.
            if (System.Enum.IsDefined(typeof(T), value))
            {
                return value;
            }
            return defaultValue;
        }
    }
}
