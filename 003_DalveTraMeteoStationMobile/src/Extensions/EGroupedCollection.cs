using System.Collections.ObjectModel;
using DalveTra.MeteoStation.Mobile.Models;

namespace DalveTra.MeteoStation.Mobile.Extensions;

/// <summary>
/// Keeps a list grouped by name (farms of fields) up to date item by item.
/// </summary>
public static class EGroupedCollection
{
    /// <summary>
    /// Puts <paramref name="item"/> in place of the item with its key, in the group its name selects:
    /// the old copy leaves its group (an emptied group goes away) and a missing group is made, in
    /// name order.
    /// </summary>
    public static void UpdateItem<TGroup, TItem, TKey>(this ObservableCollection<TGroup> groups, TItem item,
        Func<TItem, TKey> keySelector, Func<TItem, string> groupSelector)
        where TGroup : ListGroup<TItem>, new()
        where TItem : new()
    {
        groups.RemoveItem(keySelector(item), keySelector);

        var groupName = groupSelector(item);
        var group = groups.FirstOrDefault(x => x.Name == groupName);
        if (group == null)
        {
            group = new TGroup { Name = groupName };
            var index = 0;
            while (index < groups.Count && string.Compare(groups[index].Name, groupName, StringComparison.CurrentCulture) < 0)
            {
                index++;
            }
            groups.Insert(index, group);
        }
        group.Add(item);
    }

    /// <summary>
    /// Takes the items with <paramref name="key"/> out of their groups; a group left empty goes away.
    /// </summary>
    public static void RemoveItem<TGroup, TItem, TKey>(this ObservableCollection<TGroup> groups, TKey key, Func<TItem, TKey> keySelector)
        where TGroup : ListGroup<TItem>
        where TItem : new()
    {
        foreach (var group in groups.ToArray())
        {
            foreach (var item in group.Where(x => EqualityComparer<TKey>.Default.Equals(keySelector(x), key)).ToArray())
            {
                group.Remove(item);
            }
            if (group.Count == 0)
            {
                groups.Remove(group);
            }
        }
    }
}
