/*
 * Pairs a data value of type T with a DateTimeOffset timestamp.
 */
using System;

namespace DalveTra.MeteoStation.Mobile.Models
{
    public interface ITimestampedItem<T>
    {
        DateTimeOffset TimeStamp { get; set; }
        T Data { get; set; }
    }
}
