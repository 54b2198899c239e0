namespace DalveTra.MeteoStation.Mobile.Models
{
    /// <summary>
    /// A value together with the moment it was recorded.
    /// </summary>
    public class TimestampedItem<T> : ITimestampedItem<T>
    {
        public DateTimeOffset TimeStamp { get; set; }
        public T Data { get; set; }

        public TimestampedItem()
        {
        }

        public TimestampedItem(T data, DateTimeOffset timeStamp)
        {
            Data = data;
            TimeStamp = timeStamp;
        }
    }
}
