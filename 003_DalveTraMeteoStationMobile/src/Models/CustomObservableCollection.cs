/*
 * An ObservableCollection that can append many items while raising a single collection-changed
 * notification. It also hides Add with a version that raises its events explicitly.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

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
        /// The item is added to the underlying list and a single Add event is raised for it.
        /// </summary>
        public new void Add(T item)
        {
            // Add is hidden with new, not overridden, so calls made through an
            // ObservableCollection<T> or interface reference still go through the base Add.
            // CheckReentrancy throws if a CollectionChanged handler tries to modify the
            // collection.
            CheckReentrancy();
            Items.Add(item);
            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            // The new item's index is Count - 1 because it was appended at the end.
            base.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, Count - 1));
        }

        public void AddRange(ICollection<T> items)
        {
            int i = 0;
            CheckReentrancy();
            foreach(var item in items)
            {
                Items.Add(item);
                i++;
            }
            if (i > 0)
            {
                OnPropertyChanged(new PropertyChangedEventArgs("Count"));
                OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
                // items is cast to the non-generic IList, so it must implement that interface, as
                // List<T> and arrays do. A single Add event covers all the items, and an empty
                // input raises no events.
                base.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, (IList)items));
            }
        }
    }
}
