/*
 * Returns a fertilizer application together with its fertilized field.
 */
namespace DalveTra.MeteoStation.Web.Models.Nitro
{
    public class FertilizingResponse
    {
        public FertilizerApplication Application { get; set; }
        public FertilizedField Field { get; set; }
    }
}
