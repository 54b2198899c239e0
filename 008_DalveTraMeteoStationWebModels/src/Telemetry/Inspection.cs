/*
 * A telemetry event with a string property map that is created empty.
 */
using System.Collections.Generic;

namespace DalveTra.MeteoStation.Web.Models.Telemetry
{
    public class Inspection : Event
    {
        #region Properties

        public Dictionary<string, string> Properties { get; set; } = new Dictionary<string, string>();

        #endregion
    }
}
