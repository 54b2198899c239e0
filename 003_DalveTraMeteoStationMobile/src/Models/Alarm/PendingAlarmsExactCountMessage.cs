/*
 * Immutable message holding a non-nullable integer count, set once in the constructor.
 */
namespace DalveTra.MeteoStation.Mobile.Models.Alarm
{
    public class PendingAlarmsExactCountMessage
    {
        public int Count { get; }

        public PendingAlarmsExactCountMessage(int count)
        {
            Count = count;
        }
    }
}
