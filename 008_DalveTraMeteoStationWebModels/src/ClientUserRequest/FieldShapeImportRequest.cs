/*
 * Carries options for importing field shapes from a named file: simplify, purge and upsert flags,
 * a farm name, a crop and the selected items.
 */
namespace DalveTra.MeteoStation.Web.Models.ClientUserRequest {
    using System.Collections.Generic;

    public class FieldShapeImportRequest {
        public string FileName { get; set; }
        public bool Simplify { get; set; }
        public bool Purge { get; set; }
        public string FarmName { get; set; }
        public Crop Crop { get; set; }
        public bool Upsert { get; set; }
        public IEnumerable<string> Selected { get; set; }
    }
}
