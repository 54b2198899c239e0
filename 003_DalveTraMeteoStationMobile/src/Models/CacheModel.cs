/*
 * Wraps values with a timestamp for caching and converts them to and from StatusModel results. A
 * single value maps one to one. A StatusModel that holds a sequence is split into one CacheModel
 * per element, each sharing the source timestamp. Reading such a sequence back rebuilds one
 * StatusModel whose timestamp is the newest element's. Results rebuilt from the cache get true as
 * the StatusModel flag, except for a null collection, which gets false and the current time.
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
            this.Data = value;
        }
        public CacheModel(T value, DateTimeOffset timestamp)
        {
            this.Data = value;
            this.TimeStamp = timestamp;
        }
        /// <summary>
        /// model must not be null; ToCache checks for null before it calls this constructor.
        /// </summary>
        public CacheModel(StatusModel<T> model)
            : this(model.Data, model.TimeStamp)
        {

        }
        public StatusModel<T> ToStatusModel()
        {
            // The rebuilt status always gets true as its second constructor argument, whatever the
            // cached source held.
            return new StatusModel<T>(this.Data, true)
            {
                TimeStamp = this.TimeStamp
            };
        }
        public StatusModel<IEnumerable<T>> ToStatusModelCollection()
        {
            // Data is wrapped as a one-element sequence, so a null Data gives a sequence that
            // holds one null.
            return new StatusModel<IEnumerable<T>>(Enumerable.Repeat(Data, 1), true)
            {
                TimeStamp = this.TimeStamp
            };
        }
    }

    /// <summary>
    /// Cache extensions.
    /// </summary>
    public static class CacheModelExtensions
    {
        /// <summary>
        /// Encapsulates value in a <see cref="CacheModel{T}"/>.
        /// </summary>
        /// <typeparam name="T">Data type.</typeparam>
        /// <param name="model"><see cref="StatusModel{T}"/>.</param>
        public static CacheModel<T> ToCache<T>(this StatusModel<T> model)
        {
            if (model == null)
            {
                return null;
            }
            return new CacheModel<T>(model);
        }

        /// <summary>
        /// Decapsulates single value from <see cref="CacheModel{T}"/>.
        /// </summary>
        /// <typeparam name="T">Data</typeparam>
        /// <param name="item"><see cref="CacheModel{T}"/>.</param>
        public static StatusModel<T> FromCache<T>(this CacheModel<T> item)
        {
            if (item == null)
            {
                return null;
            }
            return item.ToStatusModel();
        }

        /// <summary>
        /// Encapsulates collection in an array of <see cref="CacheModel{T}"/>.
        /// </summary>
        /// <typeparam name="T">Collection item type.</typeparam>
        /// <param name="model"><see cref="StatusModel{T}"/>.</param>
        public static IEnumerable<CacheModel<T>> ToCache<T>(this StatusModel<IEnumerable<T>> model)
        {
            if (model == null || model.Data == null)
            {
                return null;
            }
            // Select is lazy: the CacheModel objects are created each time the result is
            // enumerated, and model.Data is read at that point.
            return model.Data.Select(x => new CacheModel<T>(x, model.TimeStamp));
        }

        /// <summary>
        /// Decapsulates collection from an array of <see cref="CacheModel{T}"/>.
        /// </summary>
        /// <typeparam name="T">Collection item type.</typeparam>
        /// <param name="collection"><see cref="CacheModel{T}"/>.</param>
        public static StatusModel<IEnumerable<T>> FromCacheCollection<T>(this IEnumerable<CacheModel<T>> collection)
        {
            if (collection == null)
            {
                return new StatusModel<IEnumerable<T>>(null, false)
                {
                    TimeStamp = DateTimeOffset.UtcNow
                };
            }
            else
            {
                // Data is a lazy projection over collection, so the collection is enumerated once
                // here for the timestamp and again whenever Data is read. An empty collection
                // gives the default DateTimeOffset as TimeStamp.
                return new StatusModel<IEnumerable<T>>(collection.Select(x => x.Data), true)
                {
                    TimeStamp = collection.Select(x => x.TimeStamp).DefaultIfEmpty().Max()
                };
            }
        }
    }
}
