/*
 * Immutable message holding a nullable integer count, set once in the constructor; null is kept as
 * given.
 */
namespace DalveTra.MeteoStation.Mobile.Models.Alarm
{
    public class PendingAlarmsDeltaCountMessage
    {
        public int? Count { get; }

        public PendingAlarmsDeltaCountMessage(int? count)
        {
            Count = count;
        }
    }
}
