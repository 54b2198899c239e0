/*
 * Shows an alert level as a gauge. Building a model sets Value, then after about half a second it
 * starts a main-thread animation that moves GaugeAngle to the angle for that level. Each animation
 * tick raises a change event for GaugeAngle. The static factories turn dictionaries of timestamped
 * uptake conditions into one model per entry.
 */
using DalveTra.MeteoStation.Localization;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Enum;
using DalveTra.MeteoStation.Web.Models.Nitro;
using System.ComponentModel;

namespace DalveTra.MeteoStation.Mobile.Models.Measurement
{
    public class ConditionMeasureModel : IMeasureModel<AlertLevel?>
    {
        /// <summary>
        /// Read from the application's resources when the type is first used, so
        /// Application.Current and these resource keys must exist by then.
        /// </summary>
        public static readonly Style DefaultValueStyle = (Style)Application.Current.Resources["measureValueCardLabel"];
        public static readonly Style SymbolValueStyle = (Style)Application.Current.Resources["symbolOffsetCardLabel"];
        public static readonly Style TitleStyleSmall = (Style)Application.Current.Resources["listItemLabelSmall"];
        public static readonly Style TitleStyleRegular = (Style)Application.Current.Resources["listItemLabelPadLeft"];

        /// <summary>
        /// The first animation of an instance takes twice as long and overshoots before it settles;
        /// later updates use one spring animation.
        /// </summary>
        bool isFirstRun = true;

        /// <summary>
        /// Gives each instance its own animation handle, so models animating on the same page do
        /// not share one name.
        /// </summary>
        readonly string animationName = nameof(UpdateForValue) + Guid.NewGuid().ToString("N");

        public ConditionMeasureModel()
        {
        }

        public ConditionMeasureModel(AlertLevel? value, DateTime? timestamp, string title, AggregationMethod? aggregationMethod = null)
        {
            Timestamp = timestamp;
            AggregationMethod = aggregationMethod;
            Title = title;
            MeasureUnit = null;

            if (Value.HasValue)
            {
                MeasureUnitIfHasValue = MeasureUnit;
            }

            UpdateForValue(value);
        }

        void UpdateForValue(AlertLevel? value)
        {
            Value = value;
            ETask.Run(async () =>
            {
                await Task.Delay(500);
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // Length in milliseconds. On the first run with Warning, length becomes 1560
                    // and middleAngle becomes min(1.0, 0.5 + 0.16) = 0.66. The gauge moves from
                    // its current angle to 0.66 over the first 37 percent, about 577 ms, then
                    // eases back to 0.5.
                    var length = 780u;
                    Animation animation;
                    if (isFirstRun)
                    {
                        isFirstRun = false;
                        length *= 2;

                        var middleAngle = Math.Min(1.0, GetAngle(value) + .16);
                        animation = new();
                        animation.Add(0.0, 0.37, CreateAnimation(this, GaugeAngle, middleAngle, Easing.SinOut));
                        animation.Add(0.37, 1.0, CreateAnimation(this, middleAngle, GetAngle(value), Easing.CubicInOut));
                    }
                    else
                    {
                        animation = CreateAnimation(this, GaugeAngle, GetAngle(value), Easing.SpringOut);
                    }

                    // The main page owns the animation, so it needs Application.Current.MainPage
                    // to be set.
                    animation.Commit(Application.Current.MainPage, animationName, length: length);
                });
            });
        }

        public AlertLevel? Value { get; set; }
        public string MeasureUnit { get; set; }
        public string MeasureUnitIfHasValue { get; set; }
        public DateTime? Timestamp { get; set; }
        public AggregationMethod? AggregationMethod { get; set; }

        /// <summary>
        /// GaugeAngle is a plain auto-property, so each tick raises the change event by hand to
        /// make bound views redraw.
        /// </summary>
        static Animation CreateAnimation(ConditionMeasureModel model, double start, double end, Easing easing)
        {
            return new Animation(v =>
                    {
                        model.GaugeAngle = v;
                        model.OnPropertyChanged(nameof(GaugeAngle));
                    },
                    start,
                    end,
                    easing);
        }

        public double GaugeAngle { get; set; }

        /// <summary>
        /// Maps Normal to 0.17, Warning to 0.5 and Critical to 0.83. Null and any other level map
        /// to 0.
        /// </summary>
        static double GetAngle(AlertLevel? value)
        {
            if (!value.HasValue)
            {
                return 0;
            }

            switch (value.Value)
            {
                case AlertLevel.Critical:
                    return .83;
                case AlertLevel.Warning:
                    return .5;
                case AlertLevel.Normal:
                    return .17;
            }

            return 0;
        }

        public string Title { get; private set; }
        public string ImageSource { get; private set; }
        public Style TitleStyle { get; set; }
        public bool ShowChevron { get; set; } = true;

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Select is deferred, so each enumeration of the result builds new models and starts new
        /// animations. A null dictionary gives an empty sequence.
        /// </summary>
        public static IEnumerable<ConditionMeasureModel> FromHistory(FieldProbeSummary probeSummary, string title)
        {
            if (probeSummary.NitrogenUptakeConditions != null)
            {
                return probeSummary.NitrogenUptakeConditions.Select(x => Create(x.Value, x.Key.DateTime, title, TitleStyleRegular));
            }

            return Enumerable.Empty<ConditionMeasureModel>();
        }

        public static IEnumerable<ConditionMeasureModel> FromSummary(NitrogenSummary nitrogenSummary, string title)
        {
            if (nitrogenSummary.UptakeConditions != null)
            {
                // Same as FromHistory, but without a title style.
                return nitrogenSummary.UptakeConditions.Select(x => Create(x.Value, x.Key.DateTime, title));
            }

            return Enumerable.Empty<ConditionMeasureModel>();
        }

        /// <summary>
        /// Keeps only timestamp.DateTime, so the offset is dropped. Every model gets the same
        /// image.
        /// </summary>
        public static ConditionMeasureModel Create(AlertLevel? level, DateTimeOffset timestamp, string title, Style titleStyle = null)
        {
            return new ConditionMeasureModel(
                level,
                timestamp.DateTime,
                title)
            {
                ImageSource = "DevelopmentStage.png",
                TitleStyle = titleStyle
            };
        }
    }
}
