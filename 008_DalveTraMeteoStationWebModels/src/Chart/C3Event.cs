/*
 * Pairs an event type string with a data string.
 */
namespace DalveTra.MeteoStation.Web.Models.Chart
{
	public class C3Event
	{
		public string Type { get; set; }
		public string Data { get; set; }
	}
}
