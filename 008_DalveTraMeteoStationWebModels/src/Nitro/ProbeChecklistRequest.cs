/*
 * Carries a session ID, a source ID and probe readings for a probe checklist.
 */
using System.Collections.Generic;

namespace DalveTra.MeteoStation.Web.Models.Nitro
{
    public class ProbeChecklistRequest
    {
        public string SessionID { get; set; }
        public string SourceID { get; set; }
        public IEnumerable<ProbeReading> Readings { get; set; }
    }
}
