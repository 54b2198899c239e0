/*
 * Turns one day's forecast measures into display strings: weekday and short date in the app's
 * resource culture, weather icon, precipitation, wind speed, and the day's highest and lowest air
 * temperature. Each property searches Measures by type on every read, so a null array gives null
 * strings, except Precipitation, which falls back to the dash.
 */
using DalveTra.MeteoStation.Mobile.Converters;
using DalveTra.MeteoStation.Mobile.Models.Measurement;
using System;
using System.Linq;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Mobile.Models.Forecast
{
    public class DailyForecastModel
    {
        internal const string NoPrecipitationPlaceholder = "-";

        public DateTimeOffset Time { get; set; }

        public string Day
        {
            get
            {
                return Time.ToString("ddd", AppResources.Culture);
            }
        }

        public string Date => Time.Date.ToString("d", AppResources.Culture);

        public MeasureModel[] Measures { get; set; }

        public string ImageSource => Measures?.FirstOrDefault(m => m.MeasureType == MeasureType.WeatherCondition)?.ImageSource;

        public string Precipitation
        {
            get
            {
                var precipitation = Measures?.FirstOrDefault(m => m.MeasureType == MeasureType.Precipitation);
                // The lifted comparison is false when no precipitation measure exists or its value
                // is null, zero or negative, so all those cases show the placeholder instead of a
                // zero reading.
                if (precipitation?.Value > 0)
                {
                    return precipitation?.DisplayValue;
                }

                return DailyForecastModel.NoPrecipitationPlaceholder;
            }
        }

        public string WindSpeed => Measures?.FirstOrDefault(m => m.MeasureType == MeasureType.WindSpeed)?.DisplayValue;

        /// <summary>
        /// Takes the air-temperature measure with the largest Value; for example, values 12, 18 and
        /// 15 give the 18 measure's DisplayValue.
        /// </summary>
        public string AirTemperatureMax => Measures?
                            .Where(m => m.MeasureType == MeasureType.AirTemperature)
                            .OrderByDescending(m => m.Value)
                            .Select(m => m.DisplayValue)
                            .FirstOrDefault();

        public string AirTemperatureMin => Measures?
                            .Where(m => m.MeasureType == MeasureType.AirTemperature)
                            .OrderBy(m => m.Value)
                            .Select(m => m.DisplayValue)
                            .FirstOrDefault();
    }
}
