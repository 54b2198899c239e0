/*
 * Empty class with no members; an instance carries no data beyond its type.
 */
namespace DalveTra.MeteoStation.Mobile.Models.Alarm
{
    public class PendingAlarmsRequestRefreshMessage
    {
    }
}
