/*
 * Extends CollectionView so that tab buttons inside its items drive selection. As each child is
 * added or removed, it searches the child's visual tree for the first ISelectableTabButton and
 * hooks or unhooks that button's Clicked event. A click takes the button's BindingContext as the
 * new item, sets SelectedItem, and raises SelectionRequested with the previous and new items.
 * SelectItem follows the same path when selection is made from code.
 */
using System;

namespace DalveTra.MeteoStation.Mobile.UI
{
    public class SelectableCollectionView : CollectionView
    {
        public class SelectionRequestedEventArgs : EventArgs
        {
            public object Previous { get; }

            public object Current { get; }

            internal SelectionRequestedEventArgs(object previous, object current)
            {
                Previous = previous;
                Current = current;
            }
        }

        public event EventHandler<SelectionRequestedEventArgs> SelectionRequested;

        /// <summary>
        /// Depth-first search that returns the element itself if it is a T. Otherwise it returns
        /// the first match in a content view's Content, or in a layout's children in order, and
        /// null if there is none. The branches are exclusive, so a content view with no match
        /// returns null at once. A null element also returns null.
        /// </summary>
        private static T GetChild<T>(Microsoft.Maui.IView element) where T : class
        {
            if (element is T expectedElement)
            {
                return expectedElement;
            }
            else if (element is Microsoft.Maui.IContentView contentView)
            {
                T result = GetChild<T>(contentView.Content as Microsoft.Maui.IView);
                if (result != null)
                {
                    return result;
                }
            }
            else if (element is Microsoft.Maui.Controls.Layout layout)
            {
                foreach (Microsoft.Maui.IView child in layout.Children)
                {
                    T result = GetChild<T>(child);
                    if (result != null)
                    {
                        return result;
                    }
                }
            }
            return null;
        }

        protected override void OnChildAdded(Element child)
        {
            base.OnChildAdded(child);

            // A non-visual child casts to null, so no button is found and nothing is hooked.
            var selectableTabButton = GetChild<ISelectableTabButton>(child as Microsoft.Maui.Controls.VisualElement);
            if (selectableTabButton != null)
            {
                selectableTabButton.Clicked += SelectableTabButton_Clicked;
            }
        }

        protected override void OnChildRemoved(Element child, Int32 oldLogicalIndex)
        {
            base.OnChildRemoved(child, oldLogicalIndex);

            // Uses the same search as OnChildAdded, so the handler attached there is detached from
            // the same button.
            var selectableTabButton = GetChild<ISelectableTabButton>(child as Microsoft.Maui.Controls.VisualElement);
            if (selectableTabButton != null)
            {
                selectableTabButton.Clicked -= SelectableTabButton_Clicked;
            }
        }

        private void SelectableTabButton_Clicked(object sender, EventArgs e)
        {
            var previous = SelectedItem;
            // The button's BindingContext is the item it represents. A sender that is not a
            // VisualElement yields null as the new selection.
            var current = (sender as Microsoft.Maui.Controls.VisualElement)?.BindingContext;

            InvokeSelectionRequest(previous, current);
        }

        private void InvokeSelectionRequest(object previous, object current)
        {
            // SelectedItem is set before the event fires, so handlers already see the new
            // selection. The event fires even when current equals previous.
            SelectedItem = current;
            SelectionRequested?.Invoke(this, new SelectionRequestedEventArgs(previous, current));
        }

        /// <summary>
        /// Goes through the same path as a tab click, so SelectionRequested is raised here too.
        /// </summary>
        public void SelectItem(object item)
        {
            InvokeSelectionRequest(SelectedItem, item);
        }
    }

    public class SelectableLabel : Microsoft.Maui.Controls.Label
    {
        public SelectableLabel() { }
    }
}
