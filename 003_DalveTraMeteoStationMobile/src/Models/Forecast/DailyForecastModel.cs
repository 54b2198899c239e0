/*
 * Holds one day's forecast as a timestamp and a flat array of measures, and builds display strings
 * by picking measures by type, either the first match or the highest or lowest value. The day name
 * and short date use the culture from AppResources. Measures must be set before any derived
 * property is read.
 */
using System;
using System.Linq;
using DalveTra.MeteoStation.Mobile.Models.Measurement;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Mobile.Models.Forecast
{
    public class DailyForecastModel
    {
        public DateTimeOffset Time { get; set; }
		public string Day => Time.ToString("ddd", AppResources.Culture);
        public string Date => Time.Date.ToString("d", AppResources.Culture);
        public MeasureModel[] Measures { get; set; }
        public string ImageSource => Measures.FirstOrDefault(m => m.MeasureType == MeasureType.WeatherCondition)?.ImageSource;

        /// <summary>
        /// Empty or whitespace parts are dropped, so a single part gets no stray line break and no
        /// parts give an empty string.
        /// </summary>
        public string PrecipitationWithProbability => string.Join(Environment.NewLine, new[] { Precipitation, PrecipitationProbabilityRange }.Where(x => !string.IsNullOrWhiteSpace(x)).ToArray());

        public string Precipitation => Measures.FirstOrDefault(m => m.MeasureType == MeasureType.Precipitation)?.DisplayValueInForecast;

        public string PrecipitationProbabilityRange
        {
            get
            {
                // Null measures or values are removed and equal values merged, so one probability
                // measure yields one entry; min 20 and max 60 give "20÷60" plus the last entry's
                // unit.
                var minMax = new[] { PrecipitationProbabilityMin, PrecipitationProbabilityMax }.Where(x => x?.Value != null).GroupBy(x => x.Value).Select(g => g.Last()).ToArray();

                if (minMax.Any())
                {
                    return string.Join(" ", string.Join("÷", minMax.Select(x => x.ValueText)), minMax.Last().MeasureUnit);
                }

                return string.Empty;
            }
        }

        public MeasureModel PrecipitationProbabilityMax => Measures.Where(m => m.MeasureType == MeasureType.PrecipitationProbability).OrderByDescending(m => m.Value).FirstOrDefault();

        public MeasureModel PrecipitationProbabilityMin => Measures.Where(m => m.MeasureType == MeasureType.PrecipitationProbability).OrderBy(m => m.Value).FirstOrDefault();

        public string WindSpeed => Measures.FirstOrDefault(m => m.MeasureType == MeasureType.WindSpeed)?.DisplayValueInForecast;
        /// <summary>
        /// Sorting by Value picks the warmest entry's text, or null when the day has no air
        /// temperature measure.
        /// </summary>
        public string AirTemperatureMax => Measures.Where(m => m.MeasureType == MeasureType.AirTemperature).OrderByDescending(m => m.Value).Select(m => m.DisplayValueInForecast).FirstOrDefault();
        public string AirTemperatureMin => Measures.Where(m => m.MeasureType == MeasureType.AirTemperature).OrderBy(m => m.Value).Select(m => m.DisplayValueInForecast).FirstOrDefault();

    }
}
