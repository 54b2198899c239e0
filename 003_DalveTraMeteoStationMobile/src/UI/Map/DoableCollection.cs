using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace DalveTra.MeteoStation.Mobile.UI.Map;

/// <summary>
/// An observable list that remembers its earlier states: every change can be undone one at a time
/// (<see cref="Undo"/>), or all at once back to the state it was given (<see cref="Revert"/>).
/// A restored state is announced as a Reset followed by an Add for each item.
/// </summary>
public class DoableCollection<T> : ObservableCollection<T>
{
    readonly Stack<T[]> history = new();
    T[] baseState = [];
    bool restoring;

    public bool CanUndo => history.Count > 0;

    /// <summary>
    /// There are changes that <see cref="Revert"/> goes back from (the field page's "undo all").
    /// </summary>
    public bool CanRevert => history.Count > 0;

    /// <summary>
    /// There are items and no change to revert (the field page shows Clear in the place of "undo
    /// all").
    /// </summary>
    public bool CanClear => !CanRevert && Count > 0;

    /// <summary>
    /// Replaces the items with <paramref name="items"/> and forgets the history: the new items are
    /// the state that <see cref="Revert"/> goes back to.
    /// </summary>
    public void Recycle(IEnumerable<T> items)
    {
        var state = items.ToArray();
        Restore(state);
        history.Clear();
        baseState = state;
        AnnounceState();
    }

    public void ReplaceAt(int index, T item)
    {
        this[index] = item;
    }

    /// <summary>
    /// Goes back to the state before the last change.
    /// </summary>
    public void Undo()
    {
        if (history.Count > 0)
        {
            Restore(history.Pop());
        }
    }

    /// <summary>
    /// Goes back to the state given by the last <see cref="Recycle"/> (empty when none), forgetting the history.
    /// </summary>
    public void Revert()
    {
        Restore(baseState);
        history.Clear();
        AnnounceState();
    }

    /// <summary>
    /// The items before the last change and the items now; false when there is no change to undo.
    /// </summary>
    public bool TryPeekChangedItems(out IList<T> oldItems, out IList<T> newItems)
    {
        if (history.Count > 0)
        {
            oldItems = history.Peek();
            newItems = this.ToArray();
            return true;
        }
        oldItems = null;
        newItems = null;
        return false;
    }

    void Restore(T[] state)
    {
        restoring = true;
        try
        {
            ClearItems();
            foreach (var item in state)
            {
                Add(item);
            }
        }
        finally
        {
            restoring = false;
        }
    }

    void Remember()
    {
        if (!restoring)
        {
            history.Push(this.ToArray());
        }
    }

    protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
    {
        base.OnCollectionChanged(e);
        AnnounceState();
    }

    void AnnounceState()
    {
        OnPropertyChanged(new PropertyChangedEventArgs(nameof(CanUndo)));
        OnPropertyChanged(new PropertyChangedEventArgs(nameof(CanRevert)));
        OnPropertyChanged(new PropertyChangedEventArgs(nameof(CanClear)));
    }

    protected override void InsertItem(int index, T item)
    {
        Remember();
        base.InsertItem(index, item);
    }

    protected override void RemoveItem(int index)
    {
        Remember();
        base.RemoveItem(index);
    }

    protected override void SetItem(int index, T item)
    {
        Remember();
        base.SetItem(index, item);
    }

    protected override void MoveItem(int oldIndex, int newIndex)
    {
        Remember();
        base.MoveItem(oldIndex, newIndex);
    }

    protected override void ClearItems()
    {
        if (Count > 0)
        {
            Remember();
        }
        base.ClearItems();
    }
}
