using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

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
        /// Hides the base Add. The item is stored without notification, then a single Add
        /// notification is raised for it.
        /// </summary>
        public void Add(T item)
        {
            Items.Add(item);
            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            base.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item));
        }

        /// <summary>
        /// Empty input raises no notification. The added items are copied into a list for the
        /// notification.
        /// </summary>
        public void AddRange(ICollection<T> items)
        {
            var count = 0;
            foreach (var item in items)
            {
                Items.Add(item);
                count += 1;
            }
            if (count > 0)
            {
                OnPropertyChanged(new PropertyChangedEventArgs("Count"));
                OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
                base.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new List<T>(items)));
            }
        }

    }
}
