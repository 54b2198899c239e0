using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DalveTra.MeteoStation.Localization;
using Text = DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Mobile.Models.Measurement;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models.Enum;
using DalveTra.MeteoStation.Web.Models.Nitro;

namespace DalveTra.MeteoStation.Mobile.Models.Probe
{
    /// <summary>
    /// One nitrogen amount of a probe (a recommendation or an application), shown per the user's
    /// area unit (the server sends kilograms of nitrogen per square metre).
    /// </summary>
    public class ProbeMeasureModel : IMeasureModel<double?>
    {
        public double? Value { get; set; }
        public string MeasureUnit { get; set; }
        public AggregationMethod? AggregationMethod { get; set; }
        public DateTime? Timestamp { get; set; }

        public string MeasureUnitIfHasValue => Value.HasValue ? MeasureUnit : null;

        /// <summary>
        /// The rounded amount, or "-" when there is none.
        /// </summary>
        public string ValueText => Value.HasValue ? Value.Value.ToString("0.##", CultureInfo.CurrentCulture) : "-";

        /// <summary>
        /// The amount with its unit, e.g. "120 kg N/ha".
        /// </summary>
        public string DisplayValue => Value.HasValue ? string.Join(" ", ValueText, MeasureUnit) : ValueText;

        public string Title { get; set; }
        public string Subtitle { get; set; }
        public string ImageSource { get; set; }
        public bool CanNavigate { get; set; }
        public Style ValueStyle { get; set; }

        /// <summary>
        /// The field's name, else its crop variety, else an empty text.
        /// </summary>
        public static string GetFieldTitle(FertilizedField field)
        {
            if (!string.IsNullOrWhiteSpace(field?.Name))
            {
                return field.Name;
            }

            return field?.CropVariety?.LocalizedName ?? string.Empty;
        }

        /// <summary>
        /// A recommendation that is still waiting in the local queue: it was made from a request
        /// and the server has sent neither an amount nor a message for it yet.
        /// </summary>
        public static bool IsPendingRecommendation(NitrogenRecommendation recommendation)
        {
            return !recommendation.Value.HasValue && string.IsNullOrWhiteSpace(recommendation.Message);
        }

        public static ProbeMeasureModel FromRecommendation(NitrogenRecommendation recommendation)
        {
            return Create(recommendation.Value, recommendation.Timestamp, Text.Nitro.FertilizingRecommendation, Images.Recommendation);
        }

        /// <summary>
        /// The recommendations and the applications of the summary up to asOf, newest first.
        /// </summary>
        public static IEnumerable<ProbeMeasureModel> FromHistory(FieldProbeSummary probeSummary, DateTimeOffset asOf, bool canNavigate, bool showSubtitle)
        {
            var recommendations = (probeSummary.Recommendations ?? new Dictionary<DateTimeOffset, double?>())
                .Where(x => x.Key <= asOf)
                .Select(x => Create(x.Value, x.Key, Text.Nitro.FertilizingRecommendation, Images.Recommendation));
            var applications = (probeSummary.Applications ?? new Dictionary<DateTimeOffset, double>())
                .Where(x => x.Key <= asOf)
                .Select(x => Create(x.Value, x.Key, Text.Nitro.NitrogenApplied, Images.Fertilization));

            return recommendations.Concat(applications)
                .OrderByDescending(x => x.Timestamp)
                .Select(x =>
                {
                    x.CanNavigate = canNavigate;
                    x.Subtitle = showSubtitle ? GetFieldTitle(probeSummary.Field) : null;
                    return x;
                })
                .ToArray();
        }

        static ProbeMeasureModel Create(double? kilogramsPerSquareMetre, DateTimeOffset timestamp, string title, string imageSource)
        {
            var unit = UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings.AreaUnit;

            return new ProbeMeasureModel
            {
                Value = kilogramsPerSquareMetre.HasValue ? AreaModel.RoundRecommendation(kilogramsPerSquareMetre.Value, unit) : (double?)null,
                MeasureUnit = AreaModel.GetNitrogenWeightPerAreaSymbol(unit),
                Timestamp = timestamp.LocalDateTime,
                Title = title,
                ImageSource = imageSource
            };
        }
    }
}
