/*
 * Holds an area value with its unit and raises change notifications for bindings. It converts
 * areas and per-area recommendation values between square meters and the four units in the
 * convertable table. Instance conversions use the stored unit. The static overloads that take no
 * unit read the user's preferred area unit from UserPreferencesService on every call, so their
 * results follow that setting when it changes. Unit symbols come from localized resources keyed by
 * unit name and are inserted into the per-area templates.
 */
using Text = DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Localization.Text;
using Microsoft.Maui.Controls;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Enum;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace DalveTra.MeteoStation.Mobile.Models
{
    public class AreaModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Largest number of decimals RoundRecommendation keeps, which applies to square meters;
        /// each power of ten in a unit's coefficient removes one decimal.
        /// </summary>
        private const int MaxDigitsPrecision = 4;
        
        private double? value;
        private AreaUnit unit;

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public double? Value
        {
            get
            {
                return value;
            }
            set
            {
                // Equal values, including two nulls, return early so that no change event is
                // raised.
                if (this.value == value)
                {
                    return;
                }
                this.value = value;
                OnPropertyChanged();
            }
        }
        public AreaUnit Unit
        {
            get
            {
                return unit;
            }
            set
            {
                if (unit == value)
                {
                    return;
                }
                unit = value;
                OnPropertyChanged();
                // Symbol is computed from unit, so bindings to it are told to read it again as
                // well.
                OnPropertyChanged(nameof(Symbol));
            }
        }

        public string Symbol
        {
            get
            {
                return GetSymbol(unit);
            }
        }

        public string VolumePerAreaSymbol
        {
            get
            {
                return GetVolumePerAreaSymbol(unit);
            }
        }

        public string WeightPerAreaSymbol
        {
            get
            {
                return GetWeightPerAreaSymbol(unit);
            }
        }

        #region Contructors

        /// <summary>
        /// Copies another model. A null source gives Value 0 and the user's preferred unit. The
        /// unit is written to the field directly, so no Unit or Symbol notification is raised.
        /// </summary>
        public AreaModel(AreaModel area)
        {
            Value = area?.Value ?? 0;
            unit = area?.Unit ?? UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings.AreaUnit;
        }
        public AreaModel(double? value, AreaUnit unit)
        {
            Value = value;
            Unit = unit;
        }
        /// <summary>
        /// The user's preferred unit is read once, at construction; later changes to the preference
        /// do not affect this instance.
        /// </summary>
        public AreaModel(double? value)
        {
            Value = value;
            unit = UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings.AreaUnit;
        }

        #endregion

        #region Methods

        public double? ToSquareMeters()
        {
            return ToSquareMeters(value, unit);
        }

        /// <summary>
        /// Square meters per unit, for example 3 hectares is 3 × 10000 = 30000 m². Looking up an
        /// AreaUnit outside these four keys throws KeyNotFoundException.
        /// </summary>
        static readonly IReadOnlyDictionary<AreaUnit, double> convertable = new ReadOnlyDictionary<AreaUnit, double>(new Dictionary<AreaUnit, double>()
        {
            { AreaUnit.SquareMeter, 1 },
            { AreaUnit.Are, 100 },
            { AreaUnit.Decare, 1000 },
            { AreaUnit.Hectare, 10000 }
        });

        /// <summary>
        /// Treats value as being in the user's current preferred unit; a null value stays null.
        /// </summary>
        public static double? ToSquareMeters(double? value)
        {
            if (value.HasValue)
            {
                var unit = UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings.AreaUnit;
                return value * convertable[unit];
            }
            return null;
        }
        public static double? ToSquareMeters(double? value, AreaUnit unit)
        {
            if (value.HasValue)
            {
                return value * convertable[unit];
            }
            return null;
        }

        public static double? FromSquareMeters(double? value)
        {
            if (value.HasValue)
            {
                var unit = UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings.AreaUnit;
                // Takes the Value of the returned model, so callers of this overload get the
                // rounded number rather than an AreaModel.
                return FromSquareMeters(value, unit)?.Value;
            }
            return null;

        }
        /// <summary>
        /// Divides by the unit's coefficient and rounds to three decimals, with midpoints rounded
        /// away from zero. For example, 1234 m² in hectares is 0.1234, which is returned as 0.123.
        /// A null value still yields a model, whose Value is null.
        /// </summary>
        public static AreaModel FromSquareMeters(double? value, AreaUnit unit)
        {
            if (value.HasValue)
            {
                value = value / convertable[unit];

                if (value.HasValue)
                {
                    value = Math.Round(value.Value, 3, MidpointRounding.AwayFromZero);
                }
                return new AreaModel(value, unit);
            }
            return new AreaModel(value, unit);
        }

        public static string GetSymbol(AreaUnit unit)
        {
            // The resource key is the enum member name appended to MeasureUnitArea, for example
            // MeasureUnitAreaHectare.
            return Text.Common.ResourceManager.GetString($"MeasureUnitArea{unit}");
        }

        public static string GetCurrentSymbol()
        {
            return GetSymbol(UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings.AreaUnit);
        }

        public static string GetNitrogenWeightPerAreaSymbol(AreaUnit unit)
        {
            // The template receives the area symbol as its only format argument.
            return String.Format(Text.Nitro.NitrogenWeightPerAreaTemplate, GetSymbol(unit));
        }

        public static string GetCurrentNitrogenWeightPerAreaSymbol()
        {
            return GetNitrogenWeightPerAreaSymbol(UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings.AreaUnit);
        }

        public static string GetVolumePerAreaSymbol(AreaUnit unit)
        {
            return String.Format(Text.Nitro.VolumePerAreaTemplate, GetSymbol(unit));
        }

        public static string GetCurrentVolumePerAreaSymbol()
        {
            return GetVolumePerAreaSymbol(UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings.AreaUnit);
        }

        public static string GetWeightPerAreaSymbol(AreaUnit unit)
        {
            return String.Format(Text.Nitro.WeightPerAreaTemplate, GetSymbol(unit));
        }

        public static string GetCurrentWeightPerAreaSymbol()
        {
            return GetWeightPerAreaSymbol(UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings.AreaUnit);
        }

        // Define a function to round a number based on its scale
        public static double RoundRecommendation(double value, AreaUnit unit)
        {
            // Multiplying by the coefficient turns a per-square-meter value into a per-unit value.
            // The precision is then scaled to the unit: hectare (10000) gives 4 − 4 = 0 places, so
            // 0.123456 per m² becomes 1234.56 and rounds to 1235. Are keeps 2 places, decare 1 and
            // square meter 4. Math.Round here uses its default rule, which rounds midpoints to
            // even.
            var coef = convertable[unit];
            value = value * coef;

            // Calculate the number of decimal places by subtracting the base-10 logarithm of the coefficient 
            // from the maximum decimal precision. This gives the number of decimal places needed to round the 
            // recommendation value to the correct precision for the unit.
            var decimalPlaces = MaxDigitsPrecision - (int)Math.Log10(coef);

            // If the number of decimal places is not negative, round the recommendation value to that number of places.
            if (decimalPlaces >= 0)
            {
                // With the four table coefficients, decimalPlaces ranges from 0 to 4, so this
                // branch is taken for each of them.
                value = Math.Round(value, decimalPlaces);
            }
            return value;
        }

        // Define a function to unround a number based on its scale
        public static double UnroundRecommendation(double value, AreaUnit unit)
        {
            // Reverses only the multiplication in RoundRecommendation and undoes no rounding: 1235
            // per hectare gives 0.1235 per square meter.
            var coef = convertable[unit];
            value = value / coef;
            return value;
        }

        #endregion
    }
}
