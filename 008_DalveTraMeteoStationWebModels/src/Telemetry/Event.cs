/*
 * Base for telemetry events, holding a session id, an identity and a read-only local timestamp
 * taken when the object is created.
 */
using System;

namespace DalveTra.MeteoStation.Web.Models.Telemetry
{
    public abstract class Event
    {
        #region Properties

        public Guid Session { get; set; }

        public string Identity { get; set; }

        public DateTimeOffset Datestamp { get; } = DateTimeOffset.Now;

        #endregion
    }
}
