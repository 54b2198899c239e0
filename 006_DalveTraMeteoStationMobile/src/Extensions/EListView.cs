/*
 * Assigns items to a ListView either all at once or, when staggeredLoad is set, in growing batches
 * added from a background task.
 */
using DalveTra.MeteoStation.Mobile.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.Extensions
{
    public static class EListView
    {
        /// <summary>
        /// While this is false, the plain ObservableCollection path runs and the method returns
        /// null even for non-null items.
        /// </summary>
        private static bool staggeredLoad = false;

        public static IList<T> SetItemsSource<T>(this ListView listView, ICollection<T> items)
        {
            CustomObservableCollection<T> collection = null;
            if (items != null)
            {
                collection = new CustomObservableCollection<T>();

                if (staggeredLoad)
                {
                    listView.ItemsSource = collection;

                    ETask.Run(async () =>
                    {
                        var delay = 100;
                        // Batch size is the truncated square root of the count: 100 items go in 10
                        // batches of 10, with pauses of 100, 80, 64 ms and so on. Batches are
                        // added on the main thread because the collection is already bound to the
                        // list.
                        var itemsAtOnce = (int)Math.Sqrt(items.Count);
                        for (int i = 0; i < items.Count; i += itemsAtOnce)
                        {
                            // This copies i so that each queued lambda keeps its own offset.
                            var pos = i;
                            Device.BeginInvokeOnMainThread(() => collection.AddRange(items.Skip(pos).Take(itemsAtOnce).ToArray()));
                            await Task.Delay(delay);
                            delay = (int)(delay * 0.8);
                        }
                    });
                }
                else
                {
                    listView.ItemsSource = new ObservableCollection<T>(items);
                }
            }

            return collection;
        }
    }
}
