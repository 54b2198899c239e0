/*
 * Binds a list of selectable items, optionally split into named groups, to an Android list that
 * shows a header row before each group and a switch on each item row. Data comes in through a
 * constructor or through Populate/PopulateGroups, which set both the full groups and the groups
 * currently shown. The nested filter narrows the shown groups by text and hands them back through
 * PopulateFiltered, which rebuilds the header positions. Count, GetItemViewType and GetView all
 * read those positions to map a flat list row to either a header or an item. Switch changes go to
 * the owning fragment, and each switch's tag holds the index of its item.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using DalveTra.MeteoStation.Mobile.Droid.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalveTra.MeteoStation.Mobile.Droid
{
    class FilterableListAdapter<T> : ArrayAdapter<SelectableListItem<T>>, IFilterable
    {
        private const int TypeItem = 0;
        private const int TypeHeader = 1;

        /// <summary>
        /// Header bookkeeping for the shown groups, with one entry per group; these lists are null
        /// while the list is ungrouped.
        /// </summary>
        private IList<string> groupNames;
        private IList<int> groupItemCount;
        /// <summary>
        /// The flat list row where each group's header sits.
        /// </summary>
        private IList<int> groupItemIndices;
        /// <summary>
        /// items holds every group and filteredItems only the groups the last filter kept; when the
        /// list is ungrouped, both hold a single group with an empty key.
        /// </summary>
        private IList<IGrouping<string, SelectableListItem<T>>> items;
        private IList<IGrouping<string, SelectableListItem<T>>> filteredItems;

        private SelectableListFragment<T> fragment;
        private CustomFilter filter;
        private Func<T, string> textExpression;
        private Func<T, string> imageExpression;

        protected readonly int headerLayoutIdResource;
        protected readonly int itemLayoutIdResource;

        /// <summary>
        /// Decided from the full list, so headers stay on even after a filter leaves only one
        /// group.
        /// </summary>
        private bool HasGroups =>
            items != null && items.Skip(1).Any();

        protected virtual int TextViewId => Resource.Id.Text;
        protected virtual int ImageViewResourceId => Resource.Id.Image;
        protected virtual int SwitchViewId => Resource.Id.Switch;
        public override Filter Filter => filter;

        /// <summary>
        /// In this ungrouped form headerLayoutIdResource stays 0; it is never inflated, because all
        /// items form a single group and no header rows exist.
        /// </summary>
        public FilterableListAdapter(Context context, SelectableListFragment<T> fragment, int itemLayoutIdResource, IList<SelectableListItem<T>> objects, Func<T, string> textExpression, Func<T, string> imageExpression)
            : base(context, itemLayoutIdResource, objects)
        {
            this.fragment = fragment;
            this.itemLayoutIdResource = itemLayoutIdResource;
            this.textExpression = textExpression;
            this.imageExpression = imageExpression;

            this.filter = new CustomFilter(this, textExpression);

            Populate(objects);
        }

        /// <summary>
        /// The base adapter gets the flattened items, but Count and GetView here read the groups
        /// instead.
        /// </summary>
        public FilterableListAdapter(Context context, SelectableListFragment<T> fragment, int headerLayoutIdResource, int itemLayoutIdResource, IList<IGrouping<string, SelectableListItem<T>>> objects, Func<T, string> textExpression, Func<T, string> imageExpression)
            : base(context, itemLayoutIdResource, objects.SelectMany(x => x).ToList())
        {
            this.fragment = fragment;
            this.headerLayoutIdResource = headerLayoutIdResource;
            this.itemLayoutIdResource = itemLayoutIdResource;
            this.textExpression = textExpression;
            this.imageExpression = imageExpression;

            this.filter = new CustomFilter(this, textExpression);

            PopulateGroups(objects);
        }

        public IList<SelectableListItem<T>> FilteredItems =>
            filteredItems
            .SelectMany(x => x)
            .ToList();

        public IList<SelectableListItem<T>> Items =>
            items
            .SelectMany(x => x)
            .ToList();

        public void Populate(IList<SelectableListItem<T>> objects)
        {
            groupNames?.Clear();
            groupItemCount?.Clear();
            groupItemIndices?.Clear();

            groupNames = null;
            groupItemCount = null;
            groupItemIndices = null;

            // Grouping every item under an empty key lets the rest of the adapter treat the list
            // as one group without headers.
            items =
                filteredItems =
                objects.GroupBy(x => string.Empty).ToList();
        }

        public void PopulateGroups(IList<IGrouping<string, SelectableListItem<T>>> objects)
        {
            // With zero or one group no headers are shown, so the items are flattened into the
            // ungrouped layout.
            if (objects.Count > 1)
            {
                items = objects;
                PopulateFiltered(objects);
            }
            else
            {
                Populate(objects.SelectMany(x => x).ToList());
            }
        }

        private void PopulateFiltered(IList<IGrouping<string, SelectableListItem<T>>> objects)
        {
            groupNames = objects.Select(x => x.Key).ToList();
            groupItemCount = objects.Select(x => x.Count()).ToList();
            // Each group's header comes after all the items and headers before it: group sizes 2
            // and 3 put headers at rows 0 and 3, with items at rows 1–2 and 4–6.
            groupItemIndices = groupItemCount.Select((x, i) => groupItemCount.Take(i).Sum() + i).ToList();

            filteredItems = objects;
        }

        /// <summary>
        /// One row for each shown item, plus one header row per group when the list is grouped;
        /// group sizes 2 and 3 give 7 rows.
        /// </summary>
        public override int Count =>
            filteredItems.Select(GetGroupRowCount).DefaultIfEmpty().Sum();

        public override int ViewTypeCount =>
            HasGroups ?
            2 :
            1;

        /// <summary>
        /// A row is a header only when the list is grouped and the row matches a stored header
        /// position.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            if (HasGroups)
            {
                if (position == 0 || groupItemIndices.Contains(position))
                {
                    return TypeHeader;
                }
            }

            return TypeItem;
        }

        /// <summary>
        /// Returns an item's row in the full, unfiltered layout, or -1 when no group contains the
        /// item.
        /// </summary>
        public int GetPosition(SelectableListItem<T> item)
        {
            var group = items.FirstOrDefault(g => g.Contains(item));
            if (group == null)
            {
                return -1;
            }

            // Each earlier group takes up its items plus its header row.
            var groupsBefore = HasGroups ?
                items.TakeWhile(g => !g.Contains(item)).Select(g => g.Count() + 1).DefaultIfEmpty().Sum() :
                0;

            var addIndex = HasGroups ? 1 : 0;
            // Adds the item's own group header, then the number of items before it in its group:
            // the third item of the second group, after a group of 2, lands at 3 + 1 + 2 = 6.
            return groupsBefore + addIndex + group.TakeWhile(x => x != item).Select((x, i) => i).DefaultIfEmpty(-1).Last() + 1;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var viewType = GetItemViewType(position);

            // Android recycles views by view type, so only a new view has to choose between the
            // header and item layouts.
            if (convertView == null)
            {
                convertView = viewType == TypeHeader ?
                    fragment.LayoutInflater.Inflate(headerLayoutIdResource, parent, false) :
                    fragment.LayoutInflater.Inflate(itemLayoutIdResource, parent, false);
            }

            if (viewType == TypeHeader)
            {
                // Converts the row into a group index so the group's title can be looked up.
                position = groupItemIndices.IndexOf(position);

                convertView.FindViewById<TextView>(Resource.Id.GroupTitle).Text = groupNames[position];
            }
            else
            {
                // Subtracts the headers above the row to get the flat item index: row 5, with
                // headers at rows 0 and 3, gives item 3.
                position = position - (HasGroups ? groupItemIndices?.Where(x => x < position).Count() ?? 0 : 0);

                var item = filteredItems.SelectMany(x => x).ElementAt(position);

                convertView.FindViewById<TextView>(TextViewId).Text = textExpression(item.Data);

                var image = convertView.FindViewById<ImageView>(ImageViewResourceId);

                if (image != null)
                {
                    if (imageExpression != null)
                    {
                        // Retrieve the drawable identifier for the item image by dropping the .png extension.
                        var imageIdentifierString = imageExpression(item.Data)?.Replace(".png", string.Empty)?.ToLower();
                        var imageResource = Context.Resources.GetIdentifier(imageIdentifierString, "drawable", Context.PackageName);
                        image.SetImageResource(imageResource);
                    }
                    else
                    {
                        // Without an image expression the image slot is hidden.
                        image.Visibility = ViewStates.Gone;
                    }
                }

                var switchView = (Switch)convertView.FindViewById(SwitchViewId);
                // Detaching the fragment first stops the Checked assignment for a recycled row
                // from being reported as a user change.
                switchView.SetOnCheckedChangeListener(null);
                switchView.Checked = item.IsSelected;
                switchView.SetOnCheckedChangeListener(fragment);
                // The tag holds the flat index into the filtered items, not the list row.
                switchView.Tag = position;
            }

            return convertView;
        }

        private int GetGroupRowCount(IGrouping<string, SelectableListItem<T>> group) =>
            group.Count() + (HasGroups ? 1 : 0);

        /// <summary>
        /// Filters items by their text, using Android's two filter phases: PerformFiltering runs on
        /// a worker thread and PublishResults on the UI thread.
        /// </summary>
        private class CustomFilter : Filter
        {
            private FilterableListAdapter<T> adapter;
            private Func<T, string> textExpression;

            public Func<T, string> TextExpression =>
                textExpression;

            public CustomFilter(FilterableListAdapter<T> adapter, Func<T, string> textExpression)
            {
                this.adapter = adapter;
                this.textExpression = textExpression;
            }

            protected override FilterResults PerformFiltering(Java.Lang.ICharSequence constraint)
            {
                var results = new FilterResults();

                // The query is lowercased, and so is each item's text below, so matching ignores
                // case.
                string query = constraint?.ToString()?.ToLower();

                // An empty or whitespace query keeps every group. Otherwise each group keeps only
                // the items whose text contains the query, regrouped under the group's original
                // key. Groups with no matches come out null and are dropped.
                var groups =
                    string.IsNullOrWhiteSpace(query) ?
                    adapter.items :
                    adapter.items
                    .Select(g => g.Where(x => textExpression(x.Data)?.ToLower()?.Contains(query) == true).GroupBy(x => g.Key)?.FirstOrDefault())
                    .Where(g => g?.Any() == true)
                    .ToList();

                // Groups are wrapped as Java objects so they can travel through FilterResults;
                // Count holds the number of groups, not the number of items.
                results.Values = Java.Lang.Object.FromArray(groups.Select(Extensions.EJavaObject.ToJavaObject).ToArray());
                results.Count = groups.Count;
                constraint?.Dispose();
                return results;
            }

            protected override void PublishResults(Java.Lang.ICharSequence constraint, FilterResults results)
            {
                using (var values = results.Values)
                {
                    // Unwraps the groups and recomputes the header positions before the list is
                    // told to redraw.
                    adapter.PopulateFiltered(values.ToArray<Java.Lang.Object>().Select(Extensions.EJavaObject.FromJavaObject<IGrouping<string, SelectableListItem<T>>>).ToList());
                }

                adapter.NotifyDataSetChanged();

                constraint?.Dispose();
                results?.Dispose();
            }
        }
    }
}
