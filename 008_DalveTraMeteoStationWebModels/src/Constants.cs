/*
 * Compact timestamp formats: fourteen digits from year to second, with the offset variant also
 * appending the zone offset.
 */
namespace DalveTra.MeteoStation.Web.Models
{
	public static class Constants
	{
		public const string DateTimeOffsetFormat = "yyyyMMddHHmmsszzzz";
		public const string DateTimeFormat = "yyyyMMddHHmmss";
	}
}
