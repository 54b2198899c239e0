/*
 * Wraps indexes around a collection for cyclic stepping: the next index after the last is 0, and
 * the previous before 0 is the last. With Count 3, next of 2 is 0 and previous of 0 is 2.
 */
using DalveTra.MeteoStation.Web.Models.Enum;
using System.Collections.Generic;

namespace DalveTra.MeteoStation.Mobile.Extensions
{
    public static class EICollection
    {
        public static int GetNextIndex<T>(this System.Collections.Generic.ICollection<T> collection, int index)
        {
            if (index < collection.Count - 1)
            {
                return index + 1;
            }
            return 0;
        }

        public static int GetPreviousIndex<T>(this System.Collections.Generic.ICollection<T> collection, int index)
        {
            if (index > 0)
            {
                return index - 1;
            }
            return collection.Count - 1;
        }
    }
}
