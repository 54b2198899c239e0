/*
 * Backs an Android ListView with SelectableListItem<T> entries held as string-keyed groups,
 * optionally with a header row before each group, where each item row shows text, an optional
 * drawable and a switch that mirrors IsSelected. The unfiltered groups in items feed CustomFilter,
 * which keeps items whose text contains the query and hands the remaining groups back through
 * PopulateFiltered. PopulateFiltered rebuilds the parallel header tables that Count,
 * GetItemViewType and GetView use to map a flat list position to either a header or an item.
 * Populate builds one unnamed group with no headers, while PopulateGroups keeps headers only when
 * there is more than one group. Switch changes are reported to the owning fragment, with the row's
 * item index stored in the switch's Tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.Content;
using Android.Views;
using Android.Widget;

using DalveTra.MeteoStation.Mobile.Droid.Extensions;
using DalveTra.MeteoStation.Mobile.Models;

namespace DalveTra.MeteoStation.Mobile.Droid
{
    /// <summary>
    /// Is used to show an filterable list with ability to set ListItems that can be checked and unchedked.
    /// </summary>
    /// <typeparam name="T"></typeparam>    Type of items in the ListView
    class FilterableListAdapter<T> : ArrayAdapter<SelectableListItem<T>>, IFilterable
    {
        #region private fields 
        // type id to define list items vs headers
        private const int TypeItem = 0;
        private const int TypeHeader = 1;

        /// <summary>
        /// Parallel lists indexed by group in filteredItems, holding the header text, the item
        /// count and the flat list position of each header; all three are null when Populate built
        /// an ungrouped list.
        /// </summary>
        private IList<string> groupNames = null;
        private IList<int> groupItemCount = null;
        private IList<int> groupItemIndices = null;

        // Items to be displayed in ListView.
        private IList<IGrouping<string, SelectableListItem<T>>> items = null;
        /// <summary>
        /// items holds the full grouping, and filtering and GetPosition search it; filteredItems
        /// holds what is currently shown, and Count and GetView read it.
        /// </summary>
        private IList<IGrouping<string, SelectableListItem<T>>> filteredItems = null;
        private SelectableListFragment<T> fragment = null;
        private CustomFilter filter = null;
        private Func<T, string> textExpression;
        private Func<T, string> imageExpression;
        #endregion

        #region public variables 

        /// <summary>
        /// Id if the header layout resource.
        /// </summary>
        protected readonly int headerLayoutIdResource;

        /// <summary>
        /// Id if the header item layout resource.
        /// </summary>
        protected readonly int itemLayoutIdResource;

        /// <summary>
        /// Headers appear only when the unfiltered data has two or more groups, so a filter that
        /// leaves a single group still keeps that group's header row.
        /// </summary>
        private bool HasGroups => items != null && items.Skip(1).Any();

        /// <summary>
        /// Id of the TextView resource.
        /// </summary>
        protected virtual int TextViewId
        {
            get { return _Microsoft.Android.Resource.Designer.Resource.Id.appwidget_listitem_text; }
        }

        /// <summary>
        /// Id of the ImageView resource.
        /// </summary>
        protected virtual int ImageViewResourceId
        {
            get { return _Microsoft.Android.Resource.Designer.Resource.Id.appwidget_listitem_image; }
        }

        /// <summary>
        /// Id of the Switch resource.
        /// </summary>
        protected virtual int SwitchViewId
        {
            get { return _Microsoft.Android.Resource.Designer.Resource.Id.appwidget_listitem_switch; }
        }

        /// <summary>
        /// Returns the Filterable instance used for filtering a list.
        /// </summary>
        public override Filter Filter
        {
            get { return filter; }
        }
        #endregion

        #region constructors

        /// <summary>
        /// Constructor for initializing a list.
        /// </summary>
        /// <param name="context">Android context.</param>
        /// <param name="itemLayoutIdResource">Id of the list resource.</param>
        /// <param name="objects">Lists of objects.</param>
        /// <param name="textExpression">Returns a string used to filter the list.</param>
        public FilterableListAdapter(
            Context context,
            SelectableListFragment<T> fragment,
            int itemLayoutIdResource,
            IList<SelectableListItem<T>> objects,
            Func<T, string> textExpression,
            Func<T, string> imageExpression)
            : base(context, itemLayoutIdResource, objects)
        {
            this.fragment = fragment;
            this.itemLayoutIdResource = itemLayoutIdResource;
            this.textExpression = textExpression;
            this.imageExpression = imageExpression;

            // The filter keeps a reference to this adapter and reads its items field on every
            // query.
            this.filter = new CustomFilter(this, textExpression);

            Populate(objects);
        }

        /// <summary>
        /// Constructor for initializing a list with groups/headers.
        /// </summary>
        /// <param name="context">Android context.</param>
        /// <param name="fragment">Fragment that contains the list of items.</param>
        /// <param name="headerLayoutIdResource">Id of the header layout resource.</param>
        /// <param name="itemLayoutIdResource">Id of the item layout resource.</param>
        /// <param name="objects">List of objects and their header name.</param>
        /// <param name="textExpression">Returns a string used to filter the list.</param>
        public FilterableListAdapter(
            Context context,
            SelectableListFragment<T> fragment,
            int headerLayoutIdResource,
            int itemLayoutIdResource,
            IList<IGrouping<string, SelectableListItem<T>>> objects,
            Func<T, string> textExpression,
            Func<T, string> imageExpression)
            : base(context, itemLayoutIdResource, objects.SelectMany(x => x).ToList())
        {
            // The base ArrayAdapter receives the flattened items, but Count and GetView are
            // overridden to read filteredItems instead.
            this.fragment = fragment;
            this.headerLayoutIdResource = headerLayoutIdResource;
            this.itemLayoutIdResource = itemLayoutIdResource;
            this.textExpression = textExpression;
            this.imageExpression = imageExpression;

            this.filter = new CustomFilter(this, textExpression);

            PopulateGroups(objects);
        }

        #endregion

        #region public functions

        public IList<SelectableListItem<T>> FilteredItems
        {
            // Builds a new flattened list on each access, in display order and without headers; an
            // item's index here equals the Tag that GetView stores on its switch.
            get { return filteredItems.SelectMany(x => x).ToList(); }
        }

        public IList<SelectableListItem<T>> Items
        {
            get { return items.SelectMany(x => x).ToList(); }
        }

        /// <summary>
        /// Populates the Adapter with new objects.
        /// </summary>
        /// <param name="objects"></param>
        public void Populate(IList<SelectableListItem<T>> objects)
        {
            // Clearing and then nulling the header tables marks the list as ungrouped, and
            // GetView's null-aware header count then yields 0.
            this.groupNames?.Clear();
            this.groupItemCount?.Clear();
            this.groupItemIndices?.Clear();

            this.groupNames = null;
            this.groupItemCount = null;
            this.groupItemIndices = null;

            // Grouping every object under the empty key yields one group, or none for an empty
            // input, so HasGroups stays false.
            var items = objects.GroupBy(x => string.Empty).ToList();

            // set unfiltered items
            this.filteredItems = items;
            this.items = items;
        }

        public void PopulateGroups(IList<IGrouping<string, SelectableListItem<T>>> objects)
        {
            // set unfiltered items
            if (objects.Count > 1)
            {
                // The grouped data is kept unfiltered in items and is also shown in full until a
                // filter runs.
                this.items = objects;

                PopulateFiltered(objects);
            }
            else
            {
                // A single group, or none, is flattened through Populate, so its key is dropped
                // and no header is drawn.
                Populate(objects.SelectMany(x => x).ToList());
            }
        }

        private void PopulateFiltered(IList<IGrouping<string, SelectableListItem<T>>> objects)
        {
            // set filtered items
            this.groupNames = objects.Select(x => x.Key).ToList();
            this.groupItemCount = objects.Select(x => x.Count()).ToList();
            // The header position of group i is the item count of all earlier groups plus the i
            // earlier headers; counts [2, 3] give [0, 3], which places the items at positions 1-2
            // and 4-6.
            this.groupItemIndices = this.groupItemCount.Select((x, i) => this.groupItemCount.Take(i).Sum() + i).ToList();

            this.filteredItems = objects;
        }

        public override int Count
        {
            get
            {
                // Each shown group contributes its items plus one header row when grouped; counts
                // [2, 3] give 7, and an empty filter result gives 0.
                return this.filteredItems
                    .Select(x => x.Count() + (this.HasGroups ? 1 : 0))
                    .DefaultIfEmpty(0)
                    .Sum();
            }
        }

        /// <summary>
        /// Reporting two view types lets the ListView reuse header views only for headers and item
        /// views only for items, which GetView relies on when it reuses convertView.
        /// </summary>
        public override int ViewTypeCount => this.HasGroups ? 2 : 1;

        public override int GetItemViewType(int position)
        {
            if (HasGroups && (position == 0 || this.groupItemIndices.Contains(position)))
            {
                return TypeHeader;
            }

            return TypeItem;
        }

        public int GetPosition(SelectableListItem<T> item)
        {
            // Computes the position within the unfiltered layout, because it searches items rather
            // than filteredItems; it returns -1 when no group contains the item.
            var group = this.items.FirstOrDefault(g => g.Contains(item));
            if (group == null)
            {
                return -1;
            }

            // get number of groups, items and headers in preceding groups
            var preceedingGroupsAndItems = 0;
            if (this.HasGroups)
            {
                // Each earlier group spans its items plus its own header.
                preceedingGroupsAndItems =
                    this.items.TakeWhile(g => !g.Contains(item))
                        .Select(g => g.Count() + 1)
                        .DefaultIfEmpty(0)
                        .Sum();
            }

            // get position of item
            var itemPosition = group.TakeWhile(x => x != item)
                .Select((x, i) => i)
                .DefaultIfEmpty(-1)
                .Last() + 1;

            // itemPosition counts the items before the match in its group, 0 for the first; with
            // counts [2, 3], the second item of the second group gives 3 + 1 + 1 = 5.
            return preceedingGroupsAndItems + (this.HasGroups ? 1 : 0) + itemPosition;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var type = this.GetItemViewType(position);

            if (convertView == null)
            {
                // A new view is inflated only when none is recycled, and the layout is chosen by
                // row type.
                convertView = type == TypeHeader
                    ? fragment.LayoutInflater.Inflate(headerLayoutIdResource, parent, false)
                    : fragment.LayoutInflater.Inflate(itemLayoutIdResource, parent, false);
            }

            // For a header, the flat position becomes the group index through its place in
            // groupItemIndices; for example, position 3 with [0, 3] becomes group 1.
            if (type == TypeHeader)
            {
                // groups start at 0 so it works like a index
                position = this.groupItemIndices.IndexOf(position);

                convertView.FindViewById<TextView>(_Microsoft.Android.Resource.Designer.Resource.Id.appwidget_group_header).Text = this.groupNames[position];
            }

            else
            {
                if (HasGroups)
                {
                    // subtract 1 pos from position for every header preceeding position so each item in each group gets its own index
                    position = position - (this.groupItemIndices?.Count(x => x < position) ?? 0);
                }

                // position is now an index into the flattened shown items; with headers at [0, 3],
                // flat position 4 drops two headers and selects index 2, the first item of the
                // second group.
                var item = this.filteredItems.SelectMany(x => x).ElementAt(position);

                convertView.FindViewById<TextView>(TextViewId).Text
                    = this.textExpression(item.Data);

                // hide image if function is not passed
                var image = (ImageView)convertView.FindViewById(ImageViewResourceId);

                if (image != null)
                {
                    if (imageExpression != null)
                    {
                        // The drawable is looked up by name in this package's drawable resources,
                        // using the image text with ".png" removed and lowercased.
                        var fileName = this.imageExpression(item.Data)?.Replace(".png", string.Empty)?.ToLower();
                        var fileResource = Context.Resources.GetIdentifier(fileName, "drawable", Context.PackageName);

                        image.SetImageResource(fileResource);
                    }
                    else
                    {
                        image.Visibility = ViewStates.Gone;
                    }
                }

                var switchView = convertView.FindViewById<Switch>(SwitchViewId);
                // The listener is detached before Checked is set so that updating a recycled
                // switch does not report a change to the fragment, and it is attached again
                // afterwards.
                switchView.SetOnCheckedChangeListener(null);

                (switchView.Checked) = item.IsSelected;

                switchView.SetOnCheckedChangeListener(this.fragment);

                // The Tag holds the item's index in FilteredItems, not the flat list position that
                // counts headers.
                switchView.Tag = position;
            }

            return convertView;
        }
        #endregion

        #region private classes

        /// <summary>
        /// Works on Android's filtering path: PerformFiltering computes the matching groups, and
        /// PublishResults installs them into the adapter and triggers a redraw.
        /// </summary>
        private class CustomFilter : Filter
        {
            private FilterableListAdapter<T> adapter;
            private Func<T, string> textExpression;

            public Func<T, string> TextExpression
            {
                get { return this.textExpression; }
            }

            public CustomFilter(FilterableListAdapter<T> adapter, Func<T, string> textExpression)
            {
                this.adapter = adapter;
                this.textExpression = textExpression;
            }

            protected override FilterResults PerformFiltering(Java.Lang.ICharSequence constraint)
            {
                FilterResults results = new FilterResults();

                // Both the query and the item text are lowercased, so matching is a
                // case-insensitive substring test; a null, empty or whitespace query keeps every
                // group.
                var query = constraint?.ToString()?.ToLower();

                // Each group is reduced to its matching items and regrouped under its original
                // key; FirstOrDefault yields null when nothing matched, and such groups are
                // dropped, so no empty header is left.
                var filtered = string.IsNullOrWhiteSpace(query)
                    ? adapter.items
                    : adapter.items
                        .Select(g => g
                            .Where(x => this.textExpression(x.Data)?.ToLower()?.Contains(query) == true)
                            .GroupBy(x => g.Key)
                            .FirstOrDefault()
                        )
                        .Where(g => g != null ? g.Any() : false)
                        .ToList();

                // The groups travel to PublishResults wrapped as Java objects, and Count holds the
                // number of groups, not the number of items.
                results.Values = Java.Lang.Object.FromArray(filtered.Select(EJavaObject.ToJavaObject).ToArray());
                results.Count = filtered.Count;

                constraint?.Dispose();

                return results;
            }

            protected override void PublishResults(Java.Lang.ICharSequence constraint, FilterResults results)
            {
                using (var values = results.Values)
                {
                    var items = values.ToArray<Java.Lang.Object>()
                        .Select(EJavaObject.FromJavaObject<IGrouping<string, SelectableListItem<T>>>)
                        .ToList();

                    // PopulateFiltered rebuilds the header tables from the filtered groups only,
                    // and items is left untouched so the next query searches the full data.
                    this.adapter.PopulateFiltered(items);
                }

                // Notifying after the tables are rebuilt makes the ListView read the new Count and
                // view types.
                this.adapter.NotifyDataSetChanged();

                constraint?.Dispose();
                results?.Dispose();
            }
        }
        #endregion

    }
}
