namespace DalveTra.MeteoStation.Web.Models.Widget
{
    /// <summary>
    /// Data object for the widget current API
    /// </summary>
    public class CurrentItemModel
    {
        #region Properties

        /// <summary>
        /// Identifier of the device shown by the widget.
        /// </summary>
        public int ID { get; set; }

        public string Time { get; set; }

        public string Title { get; set; }

        public ForecastModel[] Forecasts { get; set; }

        public SensorModel[] Sensors { get; set; }

        #endregion
    }
}
