/*
 * Pairs a fertilizer application with its target field, given by optional IDs or a Field object.
 */
namespace DalveTra.MeteoStation.Web.Models.Nitro
{
    public class FertilizingRequest
    {
        public string ID { get; set; }
        public int? FertilizingID { get; set; }
        public int? FieldID { get; set; }
        public Field Field { get; set; }
        public FertilizerApplication Application { get; set; }
    }
}
