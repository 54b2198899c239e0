/*
 * One forecast entry for widgets: a time text and an image, plus optional numbers for the air
 * temperature range, precipitation, its probability and wind speed.
 */
namespace DalveTra.MeteoStation.Web.Models.Widget
{
    public class ForecastModel
    {
        #region Properties

        public string Time { get; set; }

        public string Image { get; set; }

        public decimal? AirTemperatureMax { get; set; }

        public decimal? AirTemperatureMin { get; set; }

        public decimal? Precipitation { get; set; }

        public decimal? PrecipitationProbability { get; set; }

        public decimal? WindSpeed { get; set; }

        #endregion
    }
}
