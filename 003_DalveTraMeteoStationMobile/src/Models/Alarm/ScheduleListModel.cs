/*
 * Bindable list of schedule entries that share one key type. It is exposed as an interface array
 * for binding and can be exported as a dictionary from key to integer level.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;

namespace DalveTra.MeteoStation.Mobile.Models.Alarm
{
    public class ScheduleListModel<TKey> : IScheduleListModel, INotifyPropertyChanged
    {
        private ScheduleListItemModel<TKey>[] items;

        public IScheduleListItemModel[] Items
        {
            get => items;
            set
            {
                // Cast throws InvalidCastException if any element is not a ScheduleListItemModel
                // of this TKey; ToArray stores a new array rather than the caller's.
                items = value.Cast<ScheduleListItemModel<TKey>>().ToArray();
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Items)));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ScheduleListModel()
        {
        }

        public ScheduleListModel(IEnumerable<ScheduleListItemModel<TKey>> items)
        {
            Items = items.ToArray();
        }

        /// <summary>
        /// Duplicate keys make ToDictionary throw ArgumentException; each level is stored as its
        /// enum integer value.
        /// </summary>
        public Dictionary<TKey, int> ToDictionary()
            => items.ToDictionary(x => x.Key, x => (int)x.Code);
    }
}
