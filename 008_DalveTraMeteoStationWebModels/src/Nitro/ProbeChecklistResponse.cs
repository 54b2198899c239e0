/*
 * Returns checklist and temperature device IDs with their location names, measurements, a
 * tolerable temperature difference, alarm events with a summary text, and prompt options.
 */
using System.Collections.Generic;

namespace DalveTra.MeteoStation.Web.Models.Nitro
{
    using DalveTra.MeteoStation.Web.Models.Enum;

    public class ProbeChecklistResponse
    {
        public int? ChecklistDeviceID { get; set; }
        public string ChecklistLocationName { get; set; }
        public int? TemperatureDeviceID { get; set; }
        public string TemperatureLocationName { get; set; }
        public MeasureInfoModel Measurements { get; set; }
        /// <summary>
        /// Nullable, so a missing tolerance stays distinct from a tolerance of zero.
        /// </summary>
        public decimal? TolerableTemperatureDifference { get; set; }
        public IEnumerable<DalveTra.MeteoStation.Web.Models.Alarm.BasicEvent> Messages { get; set; }
        public string MessageSummary { get; set; }
        public PromptOption Options { get; set; }
    }
}
