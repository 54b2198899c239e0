using System;
using System.Collections.Generic;

namespace DalveTra.MeteoStation.Web.Models.RemoteControl
{
    /// <summary>
    /// A switch state may be null when it is unknown or unset.
    /// </summary>
    public class OutputState
    {
        /// <summary>
        /// Current settup of outputs.
        /// </summary>
        public Dictionary<string, bool?> Current { get; set; }

        /// <summary>
        /// Pending outputs that should be set.
        /// </summary>
        public Dictionary<string, bool?> Pending { get; set; }

        /// <summary>
        /// When was the state measured.
        /// </summary>
        public DateTimeOffset? Timestamp { get; set; }

        /// <summary>
        /// Pending state is expected to be done by this time.
        /// </summary>
        public DateTimeOffset? ExpectedTimestamp { get; set; }
    }
}
