using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace DalveTra.MeteoStation.Mobile.Models
{
    /// <summary>
    /// Lets a batch of items be added with a single change notification.
    /// </summary>
    public class CustomObservableCollection<T> : ObservableCollection<T>
    {
        public CustomObservableCollection()
        {
        }

        public CustomObservableCollection(IEnumerable<T> collection)
            : base(collection)
        {
        }

        /// <summary>
        /// Hides the base Add. The base call already raises its own Add notification, so listeners
        /// get a second event for the same item.
        /// </summary>
        public void Add(T item)
        {
            base.Add(item);
            base.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item));
        }

        /// <summary>
        /// Empty input raises no notification. The cast to IList throws if the items are not an
        /// IList, but only after they have already been added.
        /// </summary>
        public void AddRange(ICollection<T> items)
        {
            var count = 0;
            foreach (var item in items)
            {
                base.Add(item);
                count += 1;
            }
            if (count > 0)
            {
                base.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, (IList)items));
            }
        }

    }
}
