/*
 * Groups fields by farm name for a grouped list. Each group has its own hide flag, and all groups
 * built together share one command.
 */
using Microsoft.Maui.Controls;
using DalveTra.MeteoStation.Web.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace DalveTra.MeteoStation.Mobile.Models
{
    public class FarmGroup : ListGroup<Field>
    {
        private bool isHidden;
        public bool IsHidden
        {
            get
            {
                return isHidden;
            }
            set
            {
                isHidden = value;
                // Raised through the inherited OnPropertyChanged on every assignment, including
                // when the value is unchanged.
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsHidden)));
            }
        }

        public FarmGroup()
        {

        }
        public FarmGroup(string groupName, IEnumerable<Field> items)
            : base(groupName, items)
        {

        }

        /// <summary>
        /// ItemKeySelector picks a field's ID; FromFields groups only by ItemGroupSelector.
        /// </summary>
        public static readonly Func<Field, int> ItemKeySelector = (x) => x.ID;
        public static readonly Func<Field, string> ItemGroupSelector = (x) => x.FarmName;

        public static ObservableCollection<FarmGroup> FromFields(IEnumerable<Field> fields, Command groupCommand = null)
        {
            // GroupBy orders groups by each farm's first appearance and keeps fields in their
            // input order. A null FarmName forms its own group. fields must not be null, or
            // GroupBy throws ArgumentNullException.
            var groups = fields.GroupBy(ItemGroupSelector)
                .Select(g => new FarmGroup(g.Key, g) { Command = groupCommand });
            return new ObservableCollection<FarmGroup>(groups);
        }
    }

    public class FarmGroup<TElement> : ListGroup<TElement> where TElement : new()
    {
        public Func<TElement, int> ItemKeySelector { get; }
        public Func<TElement, string> ItemGroupSelector { get; }

        public FarmGroup()
        {

        }
    }
}
