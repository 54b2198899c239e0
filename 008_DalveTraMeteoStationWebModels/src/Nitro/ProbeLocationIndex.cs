/*
 * Groups probe locations, virtual locations and farm groups.
 */
using System.Collections.Generic;
using System.Linq;

namespace DalveTra.MeteoStation.Web.Models.Nitro
{
    public class ProbeLocationIndex
    {
        public IEnumerable<ProbeLocation> VirtualLocations { get; set; }
        public IEnumerable<ProbeLocation> Locations { get; set; }
        public IEnumerable<FarmGroup> Groups { get; set; }

        private static IEnumerable<T> Concat<T>(IEnumerable<T> i, IEnumerable<T> j)
        {
            return (i ?? Enumerable.Empty<T>()).Concat(j ?? Enumerable.Empty<T>());
        }

        /// <summary>
        /// Treats a null sequence on either side as empty, leaves VirtualLocations untouched and
        /// throws on a null index. The result lazily concatenates the original sequences, and this
        /// instance is changed and returned.
        /// </summary>
        public ProbeLocationIndex Append(ProbeLocationIndex index)
        {
            this.Locations = Concat(this.Locations, index.Locations);
            this.Groups = Concat(this.Groups, index.Groups);
            return this;
        }
    }
}
