/*
 * Wraps a sequence of alarm events as the whole content of a probe diff result.
 */
using System.Collections.Generic;

namespace DalveTra.MeteoStation.Web.Models.Nitro
{
    public class ProbeDiffResponse
    {
        public IEnumerable<DalveTra.MeteoStation.Web.Models.Alarm.BasicEvent> Messages { get; set; }
    }
}
