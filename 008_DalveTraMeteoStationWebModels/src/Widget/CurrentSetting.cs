/*
 * Settings for one widget: its device ids, an optional measurement-types value and a style.
 */
namespace DalveTra.MeteoStation.Web.Models.Widget
{
    public class CurrentSetting
    {
        #region Properties

        public int WidgetID { get; set; }

        public int[] Devices { get; set; }

        public uint? MeasurementTypes { get; set; }


        public CurrentStyle Style { get; set; }

        #endregion
    }
}
