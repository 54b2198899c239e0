/*
 * Turns an AgroStatistics result into list-row view models for the agro statistics screens, and
 * also serves as one bindable row. CreateGroup reads the user's precipitation and temperature
 * units once. It then builds three groups: a summary group with a date-range header, a group led
 * by the seasonal drought chart row, and an untitled forecast group. Create flattens those groups,
 * while CreateForField builds one flat list with nitrogen conditions first. The private Get*
 * helpers each build one row, or a lazy sequence of rows, from one part of the model; instance
 * properties carry display data plus help, tap and attendance state that raise PropertyChanged.
 */
using Text = DalveTra.MeteoStation.Localization.Text;
using Microsoft.Maui.Controls;
using DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Mobile.Converters;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models.Measurement;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.Utility;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Enum;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Threading.Tasks;
using System.Text;

namespace DalveTra.MeteoStation.Mobile.Models
{
    /// <summary>
    /// One list row: caption, icon, value text, unit and aggregation hints for opening details,
    /// plus help and attendance flags the UI observes through PropertyChanged.
    /// </summary>
    public class AgroStatisticsItemModel : IMeasureModel, IContextHelp, INotifyPropertyChanged
    {
        bool isPendingAttendance;
        bool hasHelp;
        bool revealHint;
        Command<object>? tapCommand;
        Command<object>? helpCommand;
        /// <summary>
        /// Backing fields of HelpDescription and HelpAttendanceKey; writing them directly skips the
        /// change notification the properties raise.
        /// </summary>
        public FormattedString? helpDescription;
        public string? helpAttendanceKey;

        public event PropertyChangedEventHandler? PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given name and does nothing when no handler is attached.
        /// Each setter below decides whether to call it only on a real change or on every
        /// assignment.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public DateTime? Timestamp
        {
            get;
            set;
        }
        public string DateFormat
        {
            get;
            set;
        }
        /// <summary>
        /// Formats Timestamp with DateConverter, using DateFormat when it is set and "e" otherwise,
        /// and yields null without a timestamp. It is recomputed on each read and raises no
        /// notification, as Timestamp and DateFormat are plain auto-properties. Rows from
        /// GetPrecipitationLast and GetPrecipitationExpected set only Timestamp, so they fall back
        /// to "e".
        /// </summary>
        public string? DateFormatted => Timestamp.HasValue ? DateConverter.Convert(Timestamp.Value, DateFormat ?? "e") : null;

        public string? Image
        {
            get;
            set;
        }
        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// Both styles are read from the running application's resource dictionary during static
        /// initialization, so Application.Current and both keys must exist by then.
        /// </summary>
        public static readonly Style DescriptionStyleSmall = (Style)Application.Current.Resources["listItemLabelSmall"];
        public static readonly Style DescriptionStyleRegular = (Style)Application.Current.Resources["listItemLabelPadLeft"];

        public string? ValueText
        {
            get;
            set;
        }
        public string? MeasureUnit
        {
            get;
            set;
        }
        public bool HasHelp
        {
            get => hasHelp;
            set
            {
                if (hasHelp == value)
                {
                    return;
                }
                hasHelp = value;
                OnPropertyChanged(nameof(HasHelp));
            }
        }
        /// <summary>
        /// Stores every value but notifies only when set to true, and it notifies again each time
        /// true is assigned. Setting it to false changes the field silently.
        /// </summary>
        public bool RevealHint
        {
            get => revealHint;
            set
            {
                revealHint = value;
                if (revealHint)
                {
                    OnPropertyChanged(nameof(RevealHint));
                }
            }
        }
        /// <summary>
        /// Notifies on every assignment, even when the same command is assigned again; HelpCommand
        /// behaves the same way.
        /// </summary>
        public Command<object>? TapCommand
        {
            get => tapCommand;
            set
            {
                tapCommand = value;
                OnPropertyChanged(nameof(TapCommand));
            }
        }
        public Command<object>? HelpCommand
        {
            get => helpCommand;
            set
            {
                helpCommand = value;
                OnPropertyChanged(nameof(HelpCommand));
            }
        }
        public FormattedString? HelpDescription
        {
            get => helpDescription;
            set
            {
                // Compares by reference, so assigning a separate but equal FormattedString still
                // replaces the value and notifies.
                if (ReferenceEquals(helpDescription, value))
                {
                    return;
                }
                helpDescription = value;
                OnPropertyChanged(nameof(HelpDescription));
            }
        }
        public string? HelpAttendanceKey
        {
            get => helpAttendanceKey;
            set
            {
                // String == compares by value, so assigning an equal key raises nothing.
                if (helpAttendanceKey == value)
                {
                    return;
                }
                helpAttendanceKey = value;
                OnPropertyChanged(nameof(HelpAttendanceKey));
            }
        }
        public MeasureType MeasureType
        {
            get;
            set;
        }
        public AggregationInterval? AggregationInterval
        {
            get;
            set;
        }
        public AggregationMethod? AggregationMethod
        {
            get;
            set;
        }
        public bool ShowChevron
        {
            get;
            set;
        }
        public Style DescriptionStyle
        {
            get;
            private set;
        }
        public string? ChartProfile
        {
            get;
            set;
        }
        public bool IsPendingAttendance
        {
            get
            {
                return isPendingAttendance;
            }
            set
            {
                // Like HasHelp, this notifies only on a real change, so repeated assignments of
                // the same flag cost no UI update.
                if (isPendingAttendance == value)
                {
                    return;
                }
                isPendingAttendance = value;
                this.OnPropertyChanged(nameof(IsPendingAttendance));
            }
        }
        /// <summary>
        /// Builds the image file name from a key, e.g. "Evapotranspiration" becomes
        /// "Evapotranspiration.png".
        /// </summary>
        static string GetImageResourceName(string key) => $"{key}.png";
        public static IEnumerable<AgroStatisticsItemModel> Create(AgroStatistics model)
        {
            // Groups enumerate as their rows, so SelectMany joins the three groups in order. No
            // range is passed, so only model.Range or the Since keys shape the header.
            return CreateGroup(model).SelectMany(x => x);
        }
        public static IEnumerable<AgroStatisticsGroupModel> CreateGroup(AgroStatistics model, DateTimeRange? range = null)
        {
            // Units are looked up once and shared by every row built in this call.
            var precipitationUnit = UserPreferencesService.Instance.GetMeasureUnit(MeasureType.Precipitation);
            var temperatureUnit = UserPreferencesService.Instance.GetMeasureUnit(MeasureType.AirTemperature);
            var groups = new List<AgroStatisticsGroupModel>();

            // -[ Summary (+ range.)

            var today = new List<AgroStatisticsItemModel>();
            // Each summary row is added only when its source data is present, in this fixed order:
            // year precipitation, seeding precipitation, per-entry precipitation, vegetation
            // temperature sum, per-entry temperature, growing degree days, chill hours.
            if (model?.Precipitation?.SinceStartOfYear != null)
            {
                today.Add(GetPrecipitationSinceStartOfYear(model, precipitationUnit));
            }
            if (model?.Precipitation?.SinceSeeding != null)
            {
                today.Add(GetPrecipitationSinceSeeding(model, precipitationUnit));
            }
            if (model?.Precipitation?.Since != null)
            {
                today.AddRange(GetPrecipitationSince(model, precipitationUnit));
            }
            if (model?.Temperature?.SumSinceVegetation != null)
            {
                today.Add(GetTemperatureSumSinceVegetation(model, temperatureUnit));
            }
            if (model?.Temperature?.Since != null)
            {
                today.AddRange(GetTemperatureSince(model, temperatureUnit));
            }
            if (model?.Temperature?.GrowingDegreeDays != null)
            {
                today.AddRange(GetTemperatureGrowingDegreeDays(model, temperatureUnit, true));
            }
            if (model?.Temperature?.ChillHours != null)
            {
                today.AddRange(GetTemperatureChillHours(model, temperatureUnit, true));
            }

            if (model != null)
            {
                // The caller's range fills in only when the model has none. Note that this writes
                // back into the model passed in.
                model.Range = model.Range ?? range;
                // The range is rebuilt when any range exists or either Since collection is
                // present; otherwise model.Range keeps its value.
                if (model.Range != null || (model.Temperature?.Since != null || model.Precipitation?.Since != null))
                {
                    // The start comes from the first Temperature.Since key, or from the first
                    // Precipitation.Since key when the temperature chain yields null.
                    var start =
                        model.Temperature?.Since?.Select(x => x.Key).FirstOrDefault() ??
                        model.Precipitation?.Since?.Select(x => x.Key).FirstOrDefault();

                    // A new DateTimeRange replaces the old one: an existing Since wins over start,
                    // and a missing Until becomes today's local date. Both go through
                    // SpecifyKindOrDefault with Unspecified. For example, with no range and a
                    // first temperature key K, the result runs from K to today.
                    model.Range = new DateTimeRange
                    {
                        Since = (model.Range?.Since ?? start)?.SpecifyKindOrDefault(DateTimeKind.Unspecified),
                        Until = (model.Range?.Until ?? DateTime.Now.Date).SpecifyKindOrDefault(DateTimeKind.Unspecified)
                    };
                }
            }

            // The summary group gets the title "Range" and a DateRangeModel built from the final
            // model.Range as its header.
            groups.Add(new AgroStatisticsGroupModel("Range", new DateRangeModel(model.Range), today));

            // -> Walter

            var walter = new List<AgroStatisticsItemModel> { GetDroughtnessSeasonal(model) };
            if (model?.SolarSummary != null)
            {
                // GetSolarSummary is an iterator that builds new objects on each enumeration, so
                // ToList is needed; setting ShowChevron on an unmaterialized sequence would be
                // lost on the next enumeration.
                var items = GetSolarSummary(model).ToList();
                foreach (var item in items)
                {
                    item.ShowChevron = true;
                }
                walter.AddRange(items);
            }
            if (model?.Evapotranspiration != null)
            {
                // At most one evapotranspiration row is added. The period total is preferred when
                // Since has any entry, and today's value is used otherwise. Nothing is added when
                // both are empty.
                if ((model.Evapotranspiration?.Since?.Any() == true) || model.Evapotranspiration?.Today != null)
                {
                    var et = (model.Evapotranspiration?.Since?.Any() == true) ? GetEvapotranspirationSince(model, precipitationUnit) : GetEvapotranspirationToday(model, precipitationUnit);
                    et.ShowChevron = true;
                    walter.Add(et);
                }
            }
            // The group title "Walter" matches the ChartProfile set on the drought row; the group
            // has no header model.
            groups.Add(new AgroStatisticsGroupModel("Walter", null, walter));

            // -> Forecast

            var forecast = new List<AgroStatisticsItemModel>();
            if (model?.Precipitation?.Last != null)
            {
                forecast.Add(GetPrecipitationLast(model, precipitationUnit));
            }
            if (model?.Precipitation?.Expected != null)
            {
                forecast.Add(GetPrecipitationExpected(model, precipitationUnit));
            }
            // The forecast group always exists with an empty title, even when it holds no rows.
            groups.Add(new AgroStatisticsGroupModel(string.Empty, null, forecast));

            return groups;
        }
        /// <summary>
        /// Builds the flat field list. Unlike CreateGroup, the year, seeding, vegetation, last and
        /// expected rows are added whether or not their data exists, and there is no range
        /// handling, drought chart row or per-entry Since rows.
        /// </summary>
        public static IEnumerable<IMeasureModel> CreateForField(AgroStatistics model)
        {
            var precipitationUnit = UserPreferencesService.Instance.GetMeasureUnit(MeasureType.Precipitation);
            var temperatureUnit = UserPreferencesService.Instance.GetMeasureUnit(MeasureType.AirTemperature);
            var items = new List<IMeasureModel>
            {
                GetPrecipitationSinceStartOfYear(model, precipitationUnit),
                GetPrecipitationSinceSeeding(model, precipitationUnit),
                GetTemperatureSumSinceVegetation(model, temperatureUnit)
            };
            // Both sequences are empty when their collections are null, so these add nothing in
            // that case.
            items.AddRange(GetTemperatureGrowingDegreeDays(model, temperatureUnit, false));
            items.AddRange(GetTemperatureChillHours(model, temperatureUnit, false));
            items.Add(GetPrecipitationLast(model, precipitationUnit));
            items.Add(GetPrecipitationExpected(model, precipitationUnit));
            if (model?.SolarSummary != null)
            {
                var solarSummary = GetSolarSummary(model).ToList();
                foreach (var item in solarSummary)
                {
                    item.ShowChevron = true;
                }
                items.AddRange(solarSummary);
            }
            if (model?.Evapotranspiration != null)
            {
                // Same choice as in CreateGroup: the Since total when it has entries, otherwise
                // today's value.
                if (model.Evapotranspiration?.Since?.Any() == true || model.Evapotranspiration?.Today != null)
                {
                    var et = model.Evapotranspiration?.Since?.Any() == true ? GetEvapotranspirationSince(model, precipitationUnit) : GetEvapotranspirationToday(model, precipitationUnit);
                    et.ShowChevron = true;
                    items.Add(et);
                }
            }
            if (model?.Nitrogen != null)
            {
                // Inserting at index 0 puts the nitrogen condition rows before every other row.
                items.InsertRange(0, GetNitrogenUptake(model));
            }
            return items;
        }
        /// <summary>
        /// Row for precipitation since the start of the year. Callers that skip the null check get
        /// a row whose value comes from a null chain.
        /// </summary>
        static AgroStatisticsItemModel GetPrecipitationSinceStartOfYear(AgroStatistics model, string? precipitationUnit)
        {
            return new AgroStatisticsItemModel
            {
                Image = GetImageResourceName("PrecipitationSinceYearStart"),
                Description = Text.Measurement.PrecipitationSinceYearStart,
                ValueText = Convert.ToString(model?.Precipitation?.SinceStartOfYear?.Value),
                MeasureUnit = precipitationUnit,
                MeasureType = MeasureType.Precipitation
            };
        }
        static AgroStatisticsItemModel GetPrecipitationSinceSeeding(AgroStatistics model, string? precipitationUnit)
        {
            return new AgroStatisticsItemModel
            {
                Image = GetImageResourceName("PrecipitationSinceSowingCalendar"),
                Description = Text.Measurement.PrecipitationSinceSowing,
                ValueText = Convert.ToString(model?.Precipitation?.SinceSeeding?.Value),
                MeasureUnit = precipitationUnit,
                MeasureType = MeasureType.Precipitation
            };
        }
        /// <summary>
        /// Builds a row captioned as development-start precipitation, but its value is read from
        /// Precipitation.SinceSeeding.
        /// </summary>
        static AgroStatisticsItemModel GetPrecipitationSinceStartOfDevelopment(AgroStatistics model, string? precipitationUnit)
        {
            return new AgroStatisticsItemModel
            {
                Image = GetImageResourceName("PrecipitationSinceSowingCalendar"),
                Description = Text.Measurement.PrecipitationSinceDevelopmentStart,
                ValueText = Convert.ToString(model?.Precipitation?.SinceSeeding?.Value),
                MeasureUnit = precipitationUnit,
                MeasureType = MeasureType.Precipitation
            };
        }
        /// <summary>
        /// Yields one monthly aggregated row per Since entry, using date format "a". Timestamp is
        /// not set, so DateFormatted stays null. A null chain gives an empty sequence, and the
        /// Select is deferred until the caller enumerates it.
        /// </summary>
        static IEnumerable<AgroStatisticsItemModel> GetPrecipitationSince(AgroStatistics model, string? precipitationUnit)
        {
            return model?.Precipitation?.Since?.Select(item => new AgroStatisticsItemModel
            {
                Image = GetImageResourceName("PrecipitationSinceYearStart"),
                Description = Text.Measurement.PrecipitationSinceYearStart,
                ValueText = Convert.ToString(item.Value),
                MeasureUnit = precipitationUnit,
                MeasureType = MeasureType.Precipitation,
                AggregationInterval = Web.Models.Enum.AggregationInterval.Month,
                DateFormat = "a"
            }) ?? Enumerable.Empty<AgroStatisticsItemModel>();
        }
        /// <summary>
        /// The help text inserts the temperature threshold, with 0 when it is missing, formatted by
        /// MeasureModel.GetValueText and followed by the unit.
        /// </summary>
        static AgroStatisticsItemModel GetTemperatureSumSinceVegetation(AgroStatistics model, string? temperatureUnit)
        {
            return new AgroStatisticsItemModel
            {
                Image = GetImageResourceName("AirTemperatureSum"),
                Description = Text.Measurement.AirTemperatureSum,
                ValueText = Convert.ToString(model?.Temperature?.SumSinceVegetation),
                MeasureUnit = temperatureUnit,
                MeasureType = MeasureType.AirTemperature,
                HasHelp = true,
                HelpDescription = string.Format(Text.Help.AirTemperatureSum, MeasureModel.GetValueText(model?.Temperature?.TemperatureThreshold ?? 0) + temperatureUnit)
            };
        }
        /// <summary>
        /// model.Temperature is used without null checks inside the lambda. That is sound, because
        /// the lambda only runs when Since was reached through a non-null Temperature.
        /// </summary>
        static IEnumerable<AgroStatisticsItemModel> GetTemperatureSince(AgroStatistics model, string? temperatureUnit)
        {
            return model?.Temperature?.Since?.Select(item => new AgroStatisticsItemModel
            {
                Image = GetImageResourceName("AirTemperatureSum"),
                Description = Text.Measurement.AirTemperatureSum,
                ValueText = Convert.ToString(item.Value),
                MeasureUnit = temperatureUnit,
                MeasureType = MeasureType.AirTemperature,
                AggregationInterval = Web.Models.Enum.AggregationInterval.Month,
                DateFormat = "a",
                HasHelp = true,
                HelpDescription = string.Format(Text.Help.AirTemperatureSum, MeasureModel.GetValueText(model.Temperature.TemperatureThreshold) + temperatureUnit)
            }) ?? Enumerable.Empty<AgroStatisticsItemModel>();
        }
        /// <summary>
        /// One monthly row per growing degree days entry. The help text shows the same temperature
        /// threshold as the sum rows.
        /// </summary>
        static IEnumerable<AgroStatisticsItemModel> GetTemperatureGrowingDegreeDays(AgroStatistics model, string? temperatureUnit, bool includeDate)
        {
            return model?.Temperature?.GrowingDegreeDays?.Select(item => new AgroStatisticsItemModel
            {
                Image = GetImageResourceName("AirTemperatureSum"),
                Description = Text.Measurement.GrowingDegreeDays,
                ValueText = Convert.ToString(item.Value),
                MeasureUnit = temperatureUnit,
                MeasureType = MeasureType.AirTemperature,
                AggregationInterval = Web.Models.Enum.AggregationInterval.Month,
                DateFormat = "a",
                HasHelp = true,
                HelpDescription = string.Format(Text.Help.GrowingDegreeDays, MeasureModel.GetValueText(model.Temperature.TemperatureThreshold) + temperatureUnit)
            }) ?? Enumerable.Empty<AgroStatisticsItemModel>();
        }
        /// <summary>
        /// Rows leave MeasureUnit unset, while the help text still appends the temperature unit to
        /// ChillThreshold rather than TemperatureThreshold.
        /// </summary>
        static IEnumerable<AgroStatisticsItemModel> GetTemperatureChillHours(AgroStatistics model, string? temperatureUnit, bool includeDate)
        {
            return model?.Temperature?.ChillHours?.Select(item => new AgroStatisticsItemModel
            {
                Image = GetImageResourceName("AirTemperatureSum"),
                Description = Text.Measurement.ChillHours,
                ValueText = Convert.ToString(item.Value),
                MeasureType = MeasureType.AirTemperature,
                AggregationInterval = Web.Models.Enum.AggregationInterval.Month,
                DateFormat = "a",
                HasHelp = true,
                HelpDescription = string.Format(Text.Help.ChillHours, MeasureModel.GetValueText(model.Temperature.ChillThreshold) + temperatureUnit)
            }) ?? Enumerable.Empty<AgroStatisticsItemModel>();
        }
        /// <summary>
        /// Timestamp takes the entry's key, so the row shows the date of the last precipitation.
        /// </summary>
        static AgroStatisticsItemModel GetPrecipitationLast(AgroStatistics model, string? precipitationUnit)
        {
            return new AgroStatisticsItemModel
            {
                Image =  GetImageResourceName("PrecipitationLastDate"),
                Description = Text.Measurement.PrecipitationLastDate,
                ValueText = Convert.ToString(model?.Precipitation?.Last?.Value),
                MeasureUnit = precipitationUnit,
                MeasureType = MeasureType.Precipitation,
                Timestamp = model?.Precipitation?.Last?.Key,
            };
        }
        /// <summary>
        /// Same shape as GetPrecipitationLast, but for expected precipitation and its key.
        /// </summary>
        static AgroStatisticsItemModel GetPrecipitationExpected(AgroStatistics model, string? precipitationUnit)
        {
            return new AgroStatisticsItemModel
            {
                Image = GetImageResourceName("PrecipitationExpected"),
                Description = Text.Measurement.PrecipitationExpected,
                ValueText = Convert.ToString(model?.Precipitation?.Expected?.Value),
                MeasureUnit = precipitationUnit,
                MeasureType = MeasureType.Precipitation,
                Timestamp = model?.Precipitation?.Expected?.Key
            };
        }
        static AgroStatisticsItemModel GetEvapotranspirationToday(AgroStatistics model, string? precipitationUnit)
        {
            // The caption joins the localized evapotranspiration and "today" texts with a single
            // space.
            return new AgroStatisticsItemModel
            {
                Image = GetImageResourceName("Evapotranspiration"),
                Description = string.Join(" ", Text.Measurement.Evapotranspiration, Text.Common.Today),
                ValueText = Convert.ToString(model?.Evapotranspiration?.Today?.Value),
                MeasureUnit = precipitationUnit,
                MeasureType = MeasureType.Evapotranspiration,
                HasHelp = true,
                HelpDescription = Text.Help.Evapotranspiration
            };
        }
        static AgroStatisticsItemModel GetEvapotranspirationSince(AgroStatistics model, string? precipitationUnit)
        {
            return new AgroStatisticsItemModel
            {
                Image = GetImageResourceName("Evapotranspiration"),
                Description = Text.Measurement.Evapotranspiration,
                ValueText = Convert.ToString(model?.Evapotranspiration?.Since?.FirstOrDefault()?.Value),
                MeasureUnit = precipitationUnit,
                MeasureType = MeasureType.Evapotranspiration,
                HasHelp = true,
                HelpDescription = Text.Help.Evapotranspiration
            };
        }
        static IEnumerable<AgroStatisticsItemModel> GetSolarSummary(AgroStatistics model)
        {
            // Yields exactly one row, for the first sunshine duration entry. Its unit comes from
            // MeasureUnits rather than from user preferences.
            yield return new AgroStatisticsItemModel { Image = GetImageResourceName("SunshineDuration"), Description = Text.Measurement.SunshineDuration, ValueText = Convert.ToString(model?.SolarSummary?.SunshineDuration?.FirstOrDefault()?.Value), MeasureUnit = MeasureUnits.GetMeasureUnit(MeasureType.SunshineDuration, null), MeasureType = MeasureType.SunshineDuration, HasHelp = true, HelpDescription = Text.Help.SunshineDuration };
        }
        /// <summary>
        /// The row has no value. It carries ChartProfile "Walter" to select the chart and
        /// HelpAttendanceKey "DroughtnessSeasonal" to track whether its help has been seen.
        /// </summary>
        static AgroStatisticsItemModel GetDroughtnessSeasonal(AgroStatistics model)
        {
            return new AgroStatisticsItemModel
            {
                Image = GetImageResourceName("DroughtnessSeasonal"),
                Description = Text.Measurement.DroughtnessSeasonal,
                MeasureType = MeasureType.AirTemperature,
                ChartProfile = "Walter",
                HasHelp = true,
                HelpDescription = Text.Help.DroughtnessSeasonal,
                HelpAttendanceKey = "DroughtnessSeasonal"
            };
        }
        static IEnumerable<ConditionMeasureModel> GetNitrogenUptake(AgroStatistics model)
        {
            // Returns an empty sequence when there is no nitrogen data; otherwise FromSummary
            // builds the condition rows using the localized condition texts.
            if (model?.Nitrogen != null)
            {
                return ConditionMeasureModel.FromSummary(model.Nitrogen, Text.Nitro.NitrogenUptakeConditions);
            }
            return Enumerable.Empty<ConditionMeasureModel>();
        }
    }
}
