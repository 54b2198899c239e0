/*
 * Holds one chart command: a tag name, its string attributes and an attached event.
 */
namespace DalveTra.MeteoStation.Web.Models.Chart {
    using System.Collections.Generic;

    public class C3Command {
        public string Tag { get; set; }
        public Dictionary<string, string> Attributes { get; set; }
        public C3Event Event { get; set; }
    }
}
