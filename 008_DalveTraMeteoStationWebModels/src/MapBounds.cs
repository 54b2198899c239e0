/*
 * Carries a south-west and north-east corner pair with settable corners and no derived center.
 */
namespace DalveTra.MeteoStation.Web.Models
{
	public class MapBounds
	{
		public Location SouthWest { get; set; }
		public Location NorthEast { get; set; }
	}
}
