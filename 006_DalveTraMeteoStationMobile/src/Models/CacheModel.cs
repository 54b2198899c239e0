/*
 * Wraps a value with a timestamp for caching and converts between that form and StatusModel, for
 * single values and for sequences. The extension methods add null handling around the CacheModel
 * constructors and ToStatusModel. Status models rebuilt from cached data get true as their second
 * constructor argument; only a null collection yields false.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalveTra.MeteoStation.Mobile.Models
{
    public class CacheModel<T> : ITimestampedItem<T>
    {
        public T Data { get; set; }

        public DateTimeOffset TimeStamp { get; set; }

        public CacheModel()
        {
        }

        public CacheModel(T value)
        {
            Data = value;
        }

        public CacheModel(T value, DateTimeOffset timestamp)
        {
            Data = value;
            TimeStamp = timestamp;
        }

        /// <summary>
        /// Throws NullReferenceException when model is null; ToCache checks for that first.
        /// </summary>
        public CacheModel(StatusModel<T> model)
            : this(model.Data, model.TimeStamp)
        {
        }

        public StatusModel<T> ToStatusModel()
        {
            return new StatusModel<T>(Data, true)
            {
                TimeStamp = TimeStamp
            };
        }

        /// <summary>
        /// Wraps the single Data value in a one-element sequence.
        /// </summary>
        public StatusModel<IEnumerable<T>> ToStatusModelCollection()
        {
            return new StatusModel<IEnumerable<T>>(Enumerable.Repeat(Data, 1), true) { TimeStamp = TimeStamp };
        }
    }

    public static class CacheModelExtensions
    {
        public static CacheModel<T> ToCache<T>(this StatusModel<T> model)
        {
            if (model == null)
                return null;

            return new CacheModel<T>(model);
        }

        public static StatusModel<T> FromCache<T>(this CacheModel<T> item)
        {
            if (item == null)
                return null;

            return item.ToStatusModel();
        }

        /// <summary>
        /// Each element gets the model's timestamp. The result is a lazy query, so CacheModel
        /// objects are created when it is enumerated, and anew on every enumeration.
        /// </summary>
        public static IEnumerable<CacheModel<T>> ToCache<T>(this StatusModel<IEnumerable<T>> model)
        {
            if (model == null || model.Data == null)
                return null;

            return model
                .Data
                .Select(x => new CacheModel<T>(x, model.TimeStamp));
        }

        /// <summary>
        /// The timestamp is the latest of the items, e.g. 10:00 and 10:05 give 10:05; an empty
        /// collection gives default(DateTimeOffset), which is DateTimeOffset.MinValue. A null
        /// collection gives null data, false and the current UTC time.
        /// </summary>
        public static StatusModel<IEnumerable<T>> FromCacheCollection<T>(this IEnumerable<CacheModel<T>> collection)
        {
            if (collection == null)
                return new StatusModel<IEnumerable<T>>(null, false)
                {
                    TimeStamp = DateTimeOffset.UtcNow,
                };

            return new StatusModel<IEnumerable<T>>(collection.Select(x => x.Data), true)
            {
                TimeStamp = collection.Select(x => x.TimeStamp).DefaultIfEmpty().Max()
            };
        }
    }
}
