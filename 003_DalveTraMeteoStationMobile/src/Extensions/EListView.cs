/*
 * Helpers for a MAUI ListView that fill its items source, replace or remove items, and wire tap
 * and help commands onto context-help items. They also play a reveal-hint animation and detach the
 * view on teardown. Items that aren't IContextHelp but are enumerable, such as groups, are
 * searched recursively by the command and hint helpers. ReplaceItem and RemoveItem act only when
 * the source is an ObservableCollection of the same type, which the non-staggered path of
 * SetItemsSource sets.
 */
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.UI.Measurement;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace DalveTra.MeteoStation.Mobile.Extensions;

public static class EListView
{
    /// <summary>
    /// When true, SetItemsSource fills the list in batches from a background task instead of all at
    /// once.
    /// </summary>
    private static bool staggeredLoad = false;
    public static IList<T> SetItemsSource<T>(this ListView listView, ICollection<T> items)
    {
        if (items is not null)
        {
            var customCollection = new CustomObservableCollection<T>();
            if (staggeredLoad)
            {
                listView.ItemsSource = customCollection;

                ETask.Run(async () =>
                {
                    int delay = 100;
                    // The batch size is the square root of the count, so 100 items load 10 at a
                    // time, with waits of 100, 80 and 64 ms and so on, each 80% of the one before.
                    int itemsAtOnce = (int)Math.Sqrt(items.Count);
                    for (int itemsAdded = 0; itemsAdded < items.Count; itemsAdded += itemsAtOnce)
                    {
                        // Copied on each iteration so that the main-thread callback reads this
                        // batch's offset and not the loop variable at the time it runs.
                        var itemsAddedCopy = itemsAdded;
                        // Batches are added on the main thread because the collection is bound to
                        // the list view.
                        MainThread.BeginInvokeOnMainThread(() => customCollection.AddRange(items.Skip(itemsAddedCopy).Take(itemsAtOnce).ToArray()));
                        await Task.Delay(delay);
                        delay = (int)(delay * .8);
                    }
                });
            }
            else
            {
                // The items are copied into an ObservableCollection, which is the type ReplaceItem
                // and RemoveItem look for.
                listView.ItemsSource = new ObservableCollection<T>(items);
            }

            return customCollection;
        }
            
        return null;
    }

    public static void ReplaceItem<T>(this ListView listView, T oldItem, T newItem)
    {
        if (listView.ItemsSource is ObservableCollection<T> items)
        {
            var index = items.IndexOf(oldItem);

            // Removing and inserting at the same index puts the new item in the old item's place.
            items.RemoveAt(index);
            items.Insert(index, newItem);
        }
    }
    public static void RemoveItem<T>(this ListView listView, T oldItem)
    {
        if (listView.ItemsSource is ObservableCollection<T> items)
        {
            items.Remove(oldItem);
        }
    }
    public static async Task AssignContextHelp(this ListView listView, Command<object> tapCommand, Command<object> helpCommand, bool animateHint = true)
    {
        if (listView != null)
        {
            // Commands are assigned only when one of these two template selectors is in use; with
            // any other template the items are left untouched.
            if (listView.ItemTemplate is MeasurementDataTemplateSelector || listView.ItemTemplate is StatisticItemTemplateSelector)
            {
                var items = listView.ItemsSource;
                if (items != null)
                {
                    foreach (var x in items)
                    {
                        AssignContextHelp(x, tapCommand, helpCommand);
                    }

                    if (animateHint)
                    {
                        await listView.AnimateRevealHint();
                    }
                }
            }
        }
    }
    public static async Task AnimateRevealHint(this ListView listView, string scrollToKey = null, params string[] revealKeys)
    {
        // With no keys given, every item that has help is revealed; otherwise only items whose
        // HelpAttendanceKey is listed are revealed.
        var revealAll = !(revealKeys?.Any() ?? false);
        var items = listView.ItemsSource;

        // The hint starts 500 ms after the call and is held 500 ms after the last reveal, then the
        // revealed items are reset.
        await Task.Delay(500);

        await SlideToReveal(listView, items, scrollToKey, revealKeys, revealAll);

        await Task.Delay(500);

        await SlideToReturn(listView, items, revealKeys, revealAll);

    }
    private static async Task SlideToReveal(ListView listView, IEnumerable items, string scrollToKey, string[] revealKeys, bool revealAll)
    {
        foreach (var item in items)
        {
            if (item is IContextHelp model)
            {
                if (model.HasHelp && (revealAll || revealKeys.Contains(model.HelpAttendanceKey)))
                {
                    //scroll to the item with the given key (if any) ....
                    if (!string.IsNullOrEmpty(scrollToKey) && scrollToKey == model.HelpAttendanceKey)
                    {
                        // Only the item whose key equals scrollToKey is scrolled into view, and an
                        // extra 750 ms is allowed for the scroll before its hint opens.
                        listView.ScrollTo(item, ScrollToPosition.Center, animated: true);
                        await Task.Delay(750);
                    }

                    // Items are revealed one after another, 250 ms apart.
                    await Task.Delay(250);

                    model.RevealHint = true;
                }
            }
            //handle nested items
            else if (item is IEnumerable enumerable)
            {
                await SlideToReveal(listView, enumerable, scrollToKey, revealKeys, revealAll);
            }
        }
    }
    private static async Task SlideToReturn(ListView listView, IEnumerable items, string[] revealKeys, bool revealAll)
    {
        foreach (var item in items)
        {
            // Unlike the reveal pass, this one doesn't check HasHelp, so matching items without
            // help are reset too.
            if (item is IContextHelp model)
            {
                //we need to reset the property to execute opening on the next command
                if (revealAll || revealKeys.Contains(model.HelpAttendanceKey))
                {
                    model.RevealHint = false;
                }
            }
            //handle nested items
            else if (item is IEnumerable enumerable)
            {
                await SlideToReturn(listView, enumerable, revealKeys, revealAll);
            }
        }
    }
    public static void AssignContextHelp(object item, Command<object> tapCommand, Command<object> helpCommand)
    {
        if(item is IContextHelp model)
        {
            model.TapCommand = tapCommand;
            // HelpCommand is set only on items that have help, while every IContextHelp item gets
            // TapCommand.
            if (model.HasHelp)
            {
                model.HelpCommand = helpCommand;
            }
        }
        //handle nested items
        else if (item is IEnumerable enumerable)
        {
            foreach (var x in enumerable)
            {
                AssignContextHelp(x, tapCommand, helpCommand);
            }
        }
    }
    public static void CleanUp(this ListView listView, EventHandler<SelectedItemChangedEventArgs> itemSelected = null, EventHandler<ItemTappedEventArgs> itemTapped = null, EventHandler<ScrolledEventArgs> scrolled = null, EventHandler sizeChanged = null)
    {
        if (listView != null)
        {
            // Clears the templates and the source first; only the handlers passed as non-null are
            // then unsubscribed.
            listView.GroupHeaderTemplate = null;
            listView.ItemsSource = null;
            listView.ItemTemplate = null;

            if (itemSelected != null)
            {
                listView.ItemSelected -= itemSelected;
            }
            if (itemTapped != null)
            {
                listView.ItemTapped -= itemTapped;
            }
            if (scrolled != null)
            {
                listView.Scrolled -= scrolled;
            }
            if (sizeChanged != null)
            {
                listView.SizeChanged -= sizeChanged;
            }
        }
    }
}
