/*
 * Pairs a grouping key with a sequence of fertilized fields; the parameterless constructor leaves
 * Group at New, the zero value, and Fields null.
 */
using System.Collections.Generic;

namespace DalveTra.MeteoStation.Web.Models.Nitro
{
    public class FieldAssociationGroup
    {
        public FieldAssociationGroup() {}
        public FieldAssociationGroup(Key group, IEnumerable<FertilizedField> fields)
        {
            this.Group = group;
            this.Fields = fields;
        }

        public Key Group { get; set; }
        public IEnumerable<FertilizedField> Fields { get; set; }

        /// <summary>
        /// Numbers are set explicitly, so each member keeps its value even if members are
        /// reordered.
        /// </summary>
        public enum Key
        {
            New = 0,
            Nearest = 1,
            Around = 2,
            Other = 3,
            Distance = 4,
            Variety = 5,
            CropType = 6,
            Management = 7,
            All = 8
        }
    }
}
