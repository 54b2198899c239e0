/*
 * Lists forecast service options together with a default choice.
 */
namespace DalveTra.MeteoStation.Web.Models
{
	public class ForecastCatalog
	{
		public string Default { get; set; }
		public ForecastServiceOption[] Options { get; set; }
	}
}
