/*
 * Wraps objects for list views. ListItem works out its ID, name and style on each read by calling
 * selector delegates on the wrapped item, and raises a change event for its call-to-action flag.
 * ListGroup is an observable collection with a group name, command and header-visibility flag.
 * Each of those properties raises a property change when it is set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace DalveTra.MeteoStation.Mobile.Models
{
    /// <summary>
    /// Generic model for items used in a list
    /// </summary>
    public class ListItem<T> : INotifyPropertyChanged where T : new()
    {
        public T Item { get; set; }
        /// <summary>
        /// When a selector is null, the matching ID, Name or Style property returns null rather
        /// than throwing.
        /// </summary>
        public Func<T, int> IDSelector { get; set; }
        public Func<T, string> NameSelector { get; set; }
        public Func<T, Style> StyleSelector { get; set; }

        public string ListItemTitle => Name;

        /// <summary>
        /// Returns the ID for the given item
        /// </summary>
        public int? ID => IDSelector?.Invoke(Item);

        /// <summary>
        /// Returns the Name for the given item
        /// </summary>
        public string Name => NameSelector?.Invoke(Item);
        public Style Style => StyleSelector?.Invoke(Item);
        public Command Command { get; set; }
        public string Key => Name;

        /// <summary>
        /// Writing this public field directly skips the change event; only the CallToAction
        /// property raises it.
        /// </summary>
        public bool callToAction;
        public bool CallToAction
        {
            get => callToAction;
            set
            {
                // Setting the same value again raises no event, so bound triggers fire only on
                // real changes.
                if (callToAction == value)
                {
                    return;
                }

                callToAction = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Raises two change events, true and then false, so a bound trigger sees a short pulse and
        /// the flag ends back at false.
        /// </summary>
        public void PerformCallToAction()
        {
            CallToAction = true;
            CallToAction = false;
        }

        public ListItem() { }

        /// <summary>
        /// StyleSelector is not set here, so Style stays null until a selector is assigned.
        /// </summary>
        public ListItem(T item, Func<T, int> idSelector, Func<T, string> nameSelector)
        {
            this.Item = item;
            this.IDSelector = idSelector;
            this.NameSelector = nameSelector;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Model used when showing a list of items in groups
    /// </summary>
    public class ListGroup<T> : ObservableCollection<T>, IGroupItem<T> where T : new()
    {
        Command command;
        public Command Command
        {
            get => command;
            set
            {
                command = value;
                // Uses ObservableCollection's protected OnPropertyChanged and raises the event on
                // every set, even if the value has not changed.
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(Command)));
            }
        }

        string name;
        public string Name
        {
            get => name;
            set
            {
                name = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(Name)));
            }
        }

        /// <summary>
        /// Alias for Name, so setting Key raises a change event for Name, not for Key.
        /// </summary>
        public string Key { get => Name; set => Name = value; }

        bool hideGroupHeader;

        public bool HideGroupHeader
        {
            get => hideGroupHeader;
            set
            {
                hideGroupHeader = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(HideGroupHeader)));
            }
        }

        public ListGroup() : base() { }
        /// <summary>
        /// The base constructor copies the given items into the new collection.
        /// </summary>
        public ListGroup(string groupName, IEnumerable<T> items) : base(items)
        {
            this.Name = groupName;
        }
    }
}
