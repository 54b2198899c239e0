/*
 * Describes a yield range with optional lower and upper boundaries, either of which may be left
 * open, and checks it against a fixed valid range. Factory methods build open-ended or closed
 * ranges. IsValid tests one boundary against Valid, and Title formats the range with the user's
 * preferred per-area unit. Changing a boundary also announces IsValid.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using DalveTra.MeteoStation.Mobile.Services;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace DalveTra.MeteoStation.Mobile.Models.Probe
{
    public class YieldRangeModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Each access builds a new instance: Default is a single-point range and Valid is the
        /// allowed span, both built from values passed through AreaModel.ToSquareMeters.
        /// </summary>
        public static YieldRangeModel Default => Between(AreaModel.ToSquareMeters(0.7).Value, AreaModel.ToSquareMeters(0.7).Value);
        public static YieldRangeModel Valid => Between(AreaModel.ToSquareMeters(0.2).Value, AreaModel.ToSquareMeters(1.5).Value);

        private double? lowerBoundary;
        private double? upperBoundary;

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public static YieldRangeModel Above(double lower)
        {
            return new YieldRangeModel()
            {
                LowerBoundary = lower
            };
        }

        /// <summary>
        /// There is no ordering check; if lower is above upper, Contains returns false for every
        /// non-null value.
        /// </summary>
        public static YieldRangeModel Between(double lower, double upper)
        {
            return new YieldRangeModel(lower, upper);
        }

        public static YieldRangeModel UpTo(double upper)
        {
            return new YieldRangeModel()
            {
                UpperBoundary = upper
            };
        }

        public YieldRangeModel()
        {
        }
        public YieldRangeModel(double? lower, double? upper)
        {
            LowerBoundary = lower;
            UpperBoundary = upper;
        }

        public double? LowerBoundary 
        {
            get => lowerBoundary;
            set
            {
                if (lowerBoundary == value)
                {
                    return;
                }

                lowerBoundary = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsValid));
            }
        }
        public double? UpperBoundary
        {
            get => upperBoundary;
            set
            {
                if (upperBoundary == value)
                {
                    return;
                }

                upperBoundary = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsValid));
            }
        }

        /// <summary>
        /// Only one boundary is checked: the lower one if set, otherwise the upper one, and a range
        /// with neither is invalid. Valid's own bounds count as inside.
        /// </summary>
        public bool IsValid => (LowerBoundary ?? UpperBoundary) != null && Valid.Contains(LowerBoundary ?? UpperBoundary);
        public string ValidRangeText => string.Format(Localization.Text.Common.ValidationRangeIs, Valid.LowerBoundary, Valid.UpperBoundary);

        /// <summary>
        /// A null value always counts as contained, and a missing boundary is treated as open, so
        /// Above(5) contains 5 and 1000 but not 4.9.
        /// </summary>
        public bool Contains(double? value)
        {
            if (value == null)
            {
                return true;
            }

            return (LowerBoundary ?? double.MinValue) <= value && value <= (UpperBoundary ?? double.MaxValue);
        }

        public string Title
        {
            get
            {
                string text = null;
                // The tuple pattern matches only when both boundaries are set. Equal boundaries
                // print the raw value, while unequal ones are truncated by the int casts, so 3.9
                // and 7.9 are passed to the template as 3 and 7.
                if ((LowerBoundary, UpperBoundary) is (double lower, double upper))
                {
                    if (lower == upper)
                    {
                        text = $"{LowerBoundary}";
                    }
                    else
                    {
                        text = string.Format(Localization.Text.Nitro.YieldRangeBetweenTemplate, (int)LowerBoundary, (int)UpperBoundary);
                    }
                }
                else if (LowerBoundary is double)
                {
                    text = string.Format(Localization.Text.Nitro.YieldRangeAboveTemplate, (int)LowerBoundary);
                }
                else if (UpperBoundary is double)
                {
                    text = string.Format(Localization.Text.Nitro.YieldRangeUpToTemplate, (int)UpperBoundary);
                }

                // With no boundary set, no text is built and the title is null; otherwise the
                // per-area symbol for the user's stored area unit is appended.
                if (!string.IsNullOrWhiteSpace(text))
                {
                    var unit = AreaModel.GetWeightPerAreaSymbol(UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings.AreaUnit);
                    return $"{text} {unit}";
                }

                return null;
            }
        }
    }
}
