/*
 * Turns an AgroStatistics response into a flat list of display rows, each carrying an image
 * resource name, a localized description, value text, a unit, a measure type and an optional date.
 * Create and CreateForField read the user's temperature and precipitation units once from
 * UserPreferencesService and pass them to private builders, one per statistic, which return either
 * a single row or one row per key/value entry. Create adds a row only when its source value is
 * present, while CreateForField adds the fixed single-value rows unconditionally. The order of the
 * Add calls is the order of the rows in the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Enum;
using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.Models
{
    public class AgroStatisticsItemModel
    {
        public DateTime? Date { get; set; }

        public string DateFormat { get; set; }

        /// <summary>
        /// Null when Date is null, so rows without a date show no date text; a null DateFormat
        /// falls back to the format key "e" passed to DateConverter.
        /// </summary>
        public string DateFormatted => Date == null ? null : Converters.DateConverter.Convert(Date.Value, DateFormat ?? "e");

        public string Image { get; set; }

        public string Description { get; set; }

        public string ValueText { get; set; }

        public string MeasureUnit { get; set; }

        public MeasureType MeasureType { get; set; }

        public AggregationInterval? AggregationInterval { get; set; }

        public bool ShowChevron { get; set; }

        /// <summary>
        /// Only appends the extension, e.g. "Evapotranspiration" becomes "Evapotranspiration.png".
        /// </summary>
        private static string GetImageResourceName(string key)
        {
            return key + ".png";
        }

        /// <summary>
        /// Every source is null-checked before its builder runs, so a null model or a null
        /// Precipitation, Temperature or Evapotranspiration section yields an empty list rather
        /// than an exception.
        /// </summary>
        public static IEnumerable<AgroStatisticsItemModel> Create(AgroStatistics model)
        {
            var temperatureUnit = UserPreferencesService.Instance.GetMeasureUnit(MeasureType.Temperature);
            var precipitationUnit = UserPreferencesService.Instance.GetMeasureUnit(MeasureType.Precipitation);
            var list = new List<AgroStatisticsItemModel>();

            if (model?.Precipitation?.SinceStartOfYear != null)
                list.Add(GetPrecipitationSinceStartOfYear(model, precipitationUnit));

            if (model?.Precipitation?.SinceSeeding != null)
                list.Add(GetPrecipitationSinceSeeding(model, precipitationUnit));

            // The Since builders dereference model.Precipitation.Since and model.Temperature.Since
            // directly, so these checks are what keep them from throwing; they return lazy Select
            // queries that AddRange enumerates right here.
            if (model?.Precipitation?.Since != null)
                list.AddRange(GetPrecipitationSince(model, precipitationUnit));

            if (model?.Temperature?.SumSinceVegetation != null)
                list.Add(GetTemperatureSumSinceVegetation(model, temperatureUnit));

            if (model?.Temperature?.Since != null)
                list.AddRange(GetTemperatureSince(model, temperatureUnit));

            // Passing true keeps each entry's key as the row date, which CreateForField drops.
            if (model?.Temperature?.GrowingDegreeDays != null)
                list.AddRange(GetTemperatureGrowingDegreeDays(model, temperatureUnit, true));

            if (model?.Temperature?.ChillHours != null)
                list.AddRange(GetTemperatureChillHours(model));

            if (model?.Precipitation?.Last != null)
                list.Add(GetPrecipitationLast(model, precipitationUnit));

            if (model?.Precipitation?.Expected != null)
                list.Add(GetPrecipitationExpected(model, precipitationUnit));

            // Only this entry point gives the evapotranspiration row a chevron; CreateForField
            // adds the same row with ShowChevron left false.
            if (model?.Evapotranspiration?.Today != null)
            {
                var evapotranspiration = GetEvapotranspirationToday(model, precipitationUnit);
                evapotranspiration.ShowChevron = true;
                list.Add(evapotranspiration);
            }

            return list;
        }

        /// <summary>
        /// Unlike Create, the single-value rows are added without checks, so a missing value still
        /// produces a row whose ValueText is empty, because Convert.ToString turns a null into an
        /// empty string. The per-year Since lists are not part of this result.
        /// </summary>
        public static IEnumerable<AgroStatisticsItemModel> CreateForField(AgroStatistics model)
        {
            var temperatureUnit = UserPreferencesService.Instance.GetMeasureUnit(MeasureType.Temperature);
            var precipitationUnit = UserPreferencesService.Instance.GetMeasureUnit(MeasureType.Precipitation);

            var list = new List<AgroStatisticsItemModel>()
            {
                GetPrecipitationSinceStartOfYear(model, precipitationUnit),
                GetPrecipitationSinceSeeding(model, precipitationUnit),

                GetTemperatureSumSinceVegetation(model, temperatureUnit),
            };

            // Passing false leaves Date null on these rows, so DateFormatted is null for them.
            list.AddRange(GetTemperatureGrowingDegreeDays(model, temperatureUnit, false));
            list.AddRange(GetTemperatureChillHours(model));

            list.AddRange(new[]
            {
                GetPrecipitationLast(model, precipitationUnit),
                GetPrecipitationExpected(model, precipitationUnit),
            });

            // Evapotranspiration stays conditional here, unlike the precipitation and temperature
            // rows above.
            if (model?.Evapotranspiration?.Today != null)
                list.Add(GetEvapotranspirationToday(model, precipitationUnit));

            return list;
        }

        /// <summary>
        /// Null-conditional access throughout lets this run from CreateForField even when the value
        /// or the whole model is missing.
        /// </summary>
        private static AgroStatisticsItemModel GetPrecipitationSinceStartOfYear(AgroStatistics model, string precipitationUnit)
        {
            return new AgroStatisticsItemModel()
            {
                Image = GetImageResourceName("PrecipitationSinceYearStart"),
                Description = Common.PrecipitationSinceYearStart,
                ValueText = Convert.ToString(model?.Precipitation?.SinceStartOfYear?.Value),

                MeasureUnit = precipitationUnit,
                MeasureType = MeasureType.Precipitation,
            };
        }

        private static AgroStatisticsItemModel GetPrecipitationSinceSeeding(AgroStatistics model, string precipitationUnit)
        {
            return new AgroStatisticsItemModel()
            {
                Image = GetImageResourceName("PrecipitationSinceSowingCalendar"),
                Description = Common.PrecipitationSinceSowing,
                ValueText = Convert.ToString(model?.Precipitation?.SinceSeeding?.Value),

                MeasureUnit = precipitationUnit,
                MeasureType = MeasureType.Precipitation,
            };
        }

        /// <summary>
        /// Precondition: model.Precipitation.Since is non-null, which only Create checks. Each
        /// entry becomes a row dated by its key; an entry with value 12.5 gives ValueText "12.5",
        /// or "12,5" under a culture with a comma decimal separator, since Convert.ToString uses
        /// the current culture.
        /// </summary>
        private static IEnumerable<AgroStatisticsItemModel> GetPrecipitationSince(AgroStatistics model, string precipitationUnit)
        {
            return model.Precipitation.Since.Select(item => new AgroStatisticsItemModel()
            {
                Image = GetImageResourceName("PrecipitationSinceYearStart"),
                Description = Common.PrecipitationSinceYearStart,
                ValueText = Convert.ToString(item.Value),

                MeasureUnit = precipitationUnit,
                MeasureType = MeasureType.Precipitation,

                AggregationInterval = Web.Models.Enum.AggregationInterval.Year,
                DateFormat = "a",
                Date = item.Key,
            });
        }

        private static AgroStatisticsItemModel GetTemperatureSumSinceVegetation(AgroStatistics model, string temperatureUnit)
        {
            return new AgroStatisticsItemModel()
            {
                Image = GetImageResourceName("AirTemperatureSum"),
                Description = Common.AirTemperatureSum,
                ValueText = Convert.ToString(model?.Temperature?.SumSinceVegetation),

                MeasureUnit = temperatureUnit,
                MeasureType = MeasureType.Temperature,
            };
        }

        /// <summary>
        /// Same precondition, here on model.Temperature.Since; these rows share the image and
        /// description of the vegetation sum row and differ by their date.
        /// </summary>
        private static IEnumerable<AgroStatisticsItemModel> GetTemperatureSince(AgroStatistics model, string temperatureUnit)
        {
            return model.Temperature.Since.Select(item => new AgroStatisticsItemModel()
            {
                Image = GetImageResourceName("AirTemperatureSum"),
                Description = Common.AirTemperatureSum,
                ValueText = Convert.ToString(item.Value),

                MeasureUnit = temperatureUnit,
                MeasureType = MeasureType.Temperature,

                AggregationInterval = Web.Models.Enum.AggregationInterval.Year,
                DateFormat = "a",
                Date = item.Key,
            });
        }

        /// <summary>
        /// Returns an empty sequence instead of throwing when the data is absent, so CreateForField
        /// can call it unconditionally. The query is lazy, and includeDate is captured by the
        /// lambda, deciding per row whether the entry key becomes the date.
        /// </summary>
        private static IEnumerable<AgroStatisticsItemModel> GetTemperatureGrowingDegreeDays(AgroStatistics model, string temperatureUnit, bool includeDate)
        {
            if (model?.Temperature?.GrowingDegreeDays != null)
            {
                return model.Temperature.GrowingDegreeDays.Select(item => new AgroStatisticsItemModel()
                {
                    Image = GetImageResourceName("AirTemperatureSum"),
                    Description = Measurement.GrowingDegreeDays,
                    ValueText = Convert.ToString(item.Value),

                    MeasureUnit = temperatureUnit,
                    MeasureType = MeasureType.Temperature,

                    AggregationInterval = Web.Models.Enum.AggregationInterval.Year,
                    DateFormat = "a",

                    Date = !includeDate ? null : (DateTime?)item.Key,
                });
            }

            return Enumerable.Empty<AgroStatisticsItemModel>();
        }

        /// <summary>
        /// Same null-guarded lazy pattern as the growing degree day builder, but the entry key is
        /// always kept as the date.
        /// </summary>
        private static IEnumerable<AgroStatisticsItemModel> GetTemperatureChillHours(AgroStatistics model)
        {
            if (model?.Temperature?.ChillHours != null)
            {
                return model.Temperature.ChillHours.Select(item => new AgroStatisticsItemModel()
                {
                    Image = GetImageResourceName("AirTemperatureSum"),
                    Description = Measurement.ChillHours,
                    ValueText = Convert.ToString(item.Value),

                    MeasureType = MeasureType.Temperature,

                    AggregationInterval = Web.Models.Enum.AggregationInterval.Year,
                    DateFormat = "a",
                    Date = item.Key,
                });
            }

            return Enumerable.Empty<AgroStatisticsItemModel>();
        }

        /// <summary>
        /// The date comes from the key of the Last entry, so the row shows both the value and its
        /// date.
        /// </summary>
        private static AgroStatisticsItemModel GetPrecipitationLast(AgroStatistics model, string precipitationUnit)
        {
            return new AgroStatisticsItemModel()
            {
                Image = GetImageResourceName("PrecipitationLastDate"),
                Description = Common.PrecipitationLastDate,
                ValueText = Convert.ToString(model?.Precipitation?.Last?.Value),
                Date = model?.Precipitation?.Last?.Key,

                MeasureUnit = precipitationUnit,
                MeasureType = MeasureType.Precipitation,
            };
        }

        /// <summary>
        /// Like the Last row, the date is taken from the key of the Expected entry.
        /// </summary>
        private static AgroStatisticsItemModel GetPrecipitationExpected(AgroStatistics model, string precipitationUnit)
        {
            return new AgroStatisticsItemModel()
            {
                Image = GetImageResourceName("PrecipitationExpected"),
                Description = Common.PrecipitationExpected,
                ValueText = Convert.ToString(model?.Precipitation?.Expected?.Value),
                Date = model?.Precipitation?.Expected?.Key,

                MeasureUnit = precipitationUnit,
                MeasureType = MeasureType.Precipitation,
            };
        }

        /// <summary>
        /// MeasureType is Evapotranspiration, yet the unit passed in is the user's precipitation
        /// unit.
        /// </summary>
        private static AgroStatisticsItemModel GetEvapotranspirationToday(AgroStatistics model, string precipitationUnit)
        {
            return new AgroStatisticsItemModel()
            {
                Image = GetImageResourceName("Evapotranspiration"),
                Description = Common.Evapotranspiration,
                ValueText = Convert.ToString(model?.Evapotranspiration?.Today?.Value),

                MeasureUnit = precipitationUnit,
                MeasureType = MeasureType.Evapotranspiration,
            };
        }
    }
}
