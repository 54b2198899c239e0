/*
 * Describes a device for widgets: its id and location name, plus optional measurement types, an
 * ownership flag and a grant type code.
 */
using DalveTra.MeteoStation.Web.Models.Telemetry;
using System.Security;

namespace DalveTra.MeteoStation.Web.Models.Widget
{
    public class DeviceModel
    {
        #region Properties

        public int ID { get; set; }

        public string LocationName { get; set; }

        public uint? MeasurementTypes { get; set; }

        public bool? Own { get; set; }

        public int? GrantType { get; set; }

        #endregion
    }
}
