/*
 * Holds a chart group: a list of series codes plus optional display HTML, message, sort key and
 * height fraction.
 */
namespace DalveTra.MeteoStation.Web.Models.Chart {
    using System.Collections.Generic;

    //  https://c3js.org/reference.html#data-groups
    public class C3ChartGroup {
        public string Id { get; set; }
        public List<string> Codes { get; set; } = new List<string>();
        public string Html { get; set; }
        public string Message { get; set; }
        public string SortKey { get; set; }
        public decimal? HeightFraction { get; set; }

        public C3ChartGroup() { }

        /// <summary>
        /// Copies the codes into a new list; calling it with no arguments gives an empty list.
        /// </summary>
        public C3ChartGroup(params string[] codes) {
            this.Codes = new List<string>(codes);
        }
    }
}
