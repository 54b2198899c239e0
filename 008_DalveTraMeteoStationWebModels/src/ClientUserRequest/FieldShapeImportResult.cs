/*
 * Lists the items reported as imported by a field shape import, as strings.
 */
namespace DalveTra.MeteoStation.Web.Models.ClientUserRequest {
    using System.Collections.Generic;

    public class FieldShapeImportResult {
        public IEnumerable<string> Imported { get; set; }
    }
}
