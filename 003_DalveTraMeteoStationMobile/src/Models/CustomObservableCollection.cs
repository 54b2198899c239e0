using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace DalveTra.MeteoStation.Mobile.Models
{
    public class CustomObservableCollection<T> : ObservableCollection<T>
    {
        public CustomObservableCollection() : base()
        {

        }
        public CustomObservableCollection(IEnumerable<T> collection) : base(collection)
        {

        }

        /// <summary>
        /// base.Add already raises its own CollectionChanged. This raises one more Add event for
        /// the same item.
        /// </summary>
        public new void Add(T item)
        {
            base.Add(item);
            base.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item));
        }

        /// <summary>
        /// items must also implement IList because of the cast in the batch event. The batch event
        /// is raised only when at least one item was added.
        /// </summary>
        public void AddRange(ICollection<T> items)
        {
            int i = 0;
            foreach(var item in items)
            {
                base.Add(item);
                i++;
            }
            if (i > 0)
            {
                base.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, (IList)items));
            }
        }
    }
}
