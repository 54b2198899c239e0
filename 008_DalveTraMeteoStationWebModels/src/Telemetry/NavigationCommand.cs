/*
 * Navigation operation kind. With no explicit values, Push is 0, Pop is 1 and Remove is 2.
 */
namespace DalveTra.MeteoStation.Web.Models.Telemetry
{
	public enum NavigationCommand
	{
		Push,
		Pop,
		Remove
	}
}
