/*
 * Pairs output descriptions with recorded states and exposes the first state as the current one.
 */
using System.Collections.Generic;
using System.Linq;

namespace DalveTra.MeteoStation.Web.Models.RemoteControl
{
    public class OutputReport
    {
        public IEnumerable<OutputModel> Outputs { get; set; }

        public IEnumerable<OutputState> States { get; set; }

        /// <summary>
        /// Null when States is empty.
        /// </summary>
        public OutputState State => this.States.FirstOrDefault();
    }
}
