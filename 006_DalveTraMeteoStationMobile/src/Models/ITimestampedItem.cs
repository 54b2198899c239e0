/*
 * Pairs a data value of any type with a timestamp.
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
