/*
 * AreaModel holds an area value with its unit, raises change notifications for data binding, and
 * converts between the user's preferred area unit and square meters through one fixed table of
 * factors. The one-argument static helpers read the preferred unit from the user preferences
 * service on every call, while the two-argument overloads take the unit explicitly. Symbol helpers
 * build localized unit and weight-per-area labels from resource strings.
 */
using DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models.Enum;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DalveTra.MeteoStation.Mobile.Models
{
    public class AreaModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Square meters in one of each unit; a unit missing from this table makes every lookup
        /// throw KeyNotFoundException.
        /// </summary>
        private static readonly IReadOnlyDictionary<AreaUnit, double> convertable = new ReadOnlyDictionary<AreaUnit, double>(
            new Dictionary<AreaUnit, double>
            {
                { AreaUnit.m2, 1d },
                { AreaUnit.ar, 100d },
                { AreaUnit.ha, 10000d },
                { AreaUnit.km2, 1000000d },
            });

        /// <summary>
        /// Significant digits kept by RoundRecommendation before its unit adjustment.
        /// </summary>
        private const int MaxDigitsPrecision = 4;
        private double? value;
        private AreaUnit unit;

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string name = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

        public double? Value
        {
            get => value;
            set
            {
                // Assigning an equal value raises no notification.
                if (this.value != value)
                {
                    this.value = value;
                    OnPropertyChanged();
                }
            }
        }

        public AreaUnit Unit
        {
            get => unit;
            set
            {
                if (unit != value)
                {
                    unit = value;
                    OnPropertyChanged();
                    // Symbol is computed from unit, so bound views need a separate notification to
                    // refresh it.
                    OnPropertyChanged(nameof(Symbol));
                }
            }
        }

        public string Symbol => GetSymbol(unit);

        public string WeightPerAreaSymbol => GetWeightPerAreaSymbol(unit);

        /// <summary>
        /// Assigns through the setters, but no handler can be attached yet, so no event reaches
        /// anyone here.
        /// </summary>
        public AreaModel(double? value, AreaUnit unit)
        {
            Value = value;
            Unit = unit;
        }

        public double? ToSquareMeters() => ToSquareMeters(value, unit);

        /// <summary>
        /// Treats the value as being in the user's preferred unit, so 2 with hectares preferred
        /// gives 20000 m².
        /// </summary>
        public static double? ToSquareMeters(double? value)
        {
            if (!value.HasValue)
                return null;

            var unit = UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings.AreaUnit;

            double coeff = convertable[unit];
            return value * coeff;
        }

        public static double? ToSquareMeters(double? value, AreaUnit unit)
        {
            if (!value.HasValue)
                return null;

            double coeff = convertable[unit];
            return value * coeff;
        }

        /// <summary>
        /// Returns only the converted number, rounded as in the two-argument overload, dropping the
        /// model.
        /// </summary>
        public static double? FromSquareMeters(double? value)
        {
            if (!value.HasValue) return null;

            var unit = UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings.AreaUnit;
            return FromSquareMeters(value, unit)?.Value;
        }

        public static AreaModel FromSquareMeters(double? value, AreaUnit unit)
        {
            // A null value still yields a model, so callers keep the unit and its symbol.
            if (!value.HasValue) return new AreaModel(null, unit);

            double coeff = convertable[unit];
            // Rounded to 3 decimals, midpoint away from zero. For example, 1234.5678 m² in ha is
            // 1234.5678 / 10000 = 0.12345678, which becomes 0.123.
            value = value / coeff;
            if (value != null)
                value = Math.Round(value.Value, 3, MidpointRounding.AwayFromZero);

            return new AreaModel(value, unit);
        }

        public static string GetSymbol(AreaUnit unit) =>
            Common.ResourceManager.GetString($"MeasureUnitArea{unit}");

        public static string GetCurrentSymbol() =>
            GetSymbol(UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings.AreaUnit);

        public static string GetNitrogenWeightPerAreaSymbol(AreaUnit unit) =>
            string.Format(Nitro.NitrogenWeightPerAreaTemplate, GetSymbol(unit));

        public static string GetCurrentNitrogenWeightPerAreaSymbol() =>
            GetNitrogenWeightPerAreaSymbol(UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings.AreaUnit);

        public static string GetWeightPerAreaSymbol(AreaUnit unit) =>
            string.Format(Nitro.WeightPerAreaTemplate, GetSymbol(unit));

        public static string GetCurrentWeightPerAreaSymbol() =>
            GetWeightPerAreaSymbol(UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings.AreaUnit);

        /// <summary>
        /// Multiplies by the factor, then rounds to 4 minus log10(factor) decimals: ar gives 2, so
        /// 0.123456 becomes 12.3456 and then 12.35; ha gives 0; km2 gives -2 and skips rounding.
        /// </summary>
        public static double RoundRecommendation(double value, AreaUnit unit)
        {
            double coeff = convertable[unit];
            value = value * coeff;
            int digits = MaxDigitsPrecision - (int)Math.Log10(coeff);
            if (digits >= 0)
            {
                value = Math.Round(value, digits);
            }
            return value;
        }
    }
}
