/*
 * Index helpers that wrap around a collection's ends, and a search for the first position matching
 * a predicate, which gives -1 when nothing matches.
 */
using System;
using System.Collections.Generic;

namespace DalveTra.MeteoStation.Mobile.Extensions;

public static class EICollection
{
    public static int GetNextIndex<T>(this ICollection<T> collection, int index)
    {
        if (index < collection.Count - 1)
        {
            return index + 1;
        }

        // Stepping past the last index wraps to 0; with Count 3, index 2 gives 0.
        return 0;
    }
    public static int GetPreviousIndex<T>(this ICollection<T> collection, int index)
    {
        if (index > 0)
        {
            return index - 1;
        }

        // Index 0 wraps to the last position, Count - 1, which is -1 for an empty collection.
        return collection.Count - 1;
    }
    
    public static int IndexOf<T>(this ICollection<T> enumerable, Func<T, bool> predicate)
    {
        int index = 0;
        foreach (var x in enumerable)
        {
            if (predicate(x))
                return index;
            index++;
        }
        return -1;
    }
}
