/*
 * Text form of a forecast: it hides the numeric ForecastModel members with string ones and adds
 * unit strings and a placeholder flag.
 */
namespace DalveTra.MeteoStation.Web.Models.Widget
{
    public class ForecastTextModel : ForecastModel
    {
        #region Properties

        public bool IsPlaceholder { get; set; }

        /// <summary>
        /// Through a ForecastModel reference, the hidden decimal property is read instead of this
        /// string.
        /// </summary>
        public new string AirTemperatureMax { get; set; }

        public new string AirTemperatureMin { get; set; }

        public string AirTemperatureUnit { get; set; }

        public new string Precipitation { get; set; }

        public string PrecipitationUnit { get; set; }

        public new string PrecipitationProbability { get; set; }

        public new string WindSpeed { get; set; }

        public string WindSpeedUnit { get; set; }

        #endregion
    }
}
