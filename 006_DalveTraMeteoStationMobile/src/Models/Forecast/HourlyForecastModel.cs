/*
 * Builds display strings for one forecast hour: the time through DateConverter, weather icon,
 * precipitation, wind speed and direction, and air temperature. Each property searches Measures by
 * type on every read, and a null array or missing measure gives null, except precipitation, which
 * falls back to MeasureModel's placeholder.
 */
using DalveTra.MeteoStation.Mobile.Converters;
using DalveTra.MeteoStation.Mobile.Models.Measurement;
using System;
using System.Linq;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Mobile.Models.Forecast
{
    public class HourlyForecastModel
    {
        public DateTimeOffset Time { get; set; }

        public string Hour => DateConverter.Convert(Time.DateTime, "t");

        public MeasureModel[] Measures { get; set; }

        /// <summary>
        /// The day icon is used only for hours 8 through 19 in Time's own offset; for example,
        /// 07:30 and 20:00 both get ImageSourceNight.
        /// </summary>
        public string ImageSource => Time.Hour > 7 && Time.Hour < 20
                ? Measures?.FirstOrDefault(m => m.MeasureType == MeasureType.WeatherCondition)?.ImageSource
                : Measures?.FirstOrDefault(m => m.MeasureType == MeasureType.WeatherCondition)?.ImageSourceNight;

        public string PrecipitationText
        {
            get
            {
                var precipitation = Measures?.FirstOrDefault(m => m.MeasureType == MeasureType.Precipitation);
                if (precipitation?.Value > 0)
                {
                    return precipitation?.DisplayValue;
                }

                return MeasureModel.NoPrecipitationPlaceholder;
            }
        }

        public string WindSpeedText => Measures?.FirstOrDefault(m => m.MeasureType == MeasureType.WindSpeed)?.DisplayValue;
        public string WindDirectionText => Measures?.FirstOrDefault(m => m.MeasureType == MeasureType.WindDirection)?.DisplayValue;
        public string AirTemperatureText => Measures?.FirstOrDefault(m => m.MeasureType == MeasureType.AirTemperature)?.DisplayValue;
    }
}
