/*
 * One sensor value for widgets: an image, an optional number, a symbol and a unit.
 */
namespace DalveTra.MeteoStation.Web.Models.Widget
{
    public class SensorModel
    {
        #region Properties

        public string Image { get; set; }

        public decimal? Value { get; set; }

        public string Symbol { get; set; }

        public string Unit { get; set; }

        #endregion
    }
}
