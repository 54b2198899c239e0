/*
 * Base page that hides the navigation bar, applies iOS safe-area or top padding, and sets a dark
 * background from the app resources. Derived pages queue work with RunOnFirstNavigationTo. The
 * first OnNavigatedTo drains that queue under a shared lock, and anything queued later runs at
 * once. OnParentSet raises Closed when a page that had a parent loses it.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;
using Application = Microsoft.Maui.Controls.Application;
using NavigationPage = Microsoft.Maui.Controls.NavigationPage;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;

namespace DalveTra.MeteoStation.Mobile.UI
{
    public class BaseContentPage : ContentPage
    {
        /// <summary>
        /// Raised once per detach, when the page goes from having a parent to having none.
        /// </summary>
        public event EventHandler Closed;
        
        protected Queue<Action> queueNavigatedTo = new Queue<Action>();
        protected object lockNavigatedTo = new object();

        /// <summary>
        /// Guarded by lockNavigatedTo; once true it never resets, so only the first navigation
        /// drains the queue.
        /// </summary>
        private bool isNavigatedTo = false;
        /// <summary>
        /// Remembers the previous parent state so OnParentSet can detect the parented-to-null
        /// transition.
        /// </summary>
        private bool hasParent = false;
    
        public BaseContentPage() : base()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                // Casts the current application to App; the safe-area flag decides between the
                // native safe area and a fixed 20-unit top inset.
                if ((Application.Current as App).DeviceSupportsSafeArea)
                {
                    On<iOS>().SetUseSafeArea(true);
                }
                else
                {
                    Padding = new Thickness(0, 20, 0, 0);
                }
            }
            else
            {
                Padding = new Thickness(0, 0, 0, 0);
            }

            // The indexer throws if the "colorDark" key is absent from the application resources.
            BackgroundColor = (Color)Application.Current.Resources["colorDark"];
        }

        protected override void OnNavigatedTo(NavigatedToEventArgs args)
        {
            base.OnNavigatedTo(args);
            
            Action action = null;
            
            lock (lockNavigatedTo)
            {
                if (!isNavigatedTo)
                {
                    isNavigatedTo = true;

                    // Draining the whole queue combines every queued action so they all run in
                    // order.
                    while (queueNavigatedTo.TryDequeue(out Action queuedAction))
                    {
                        action += queuedAction;
                    }
                }
            }

            // The actions are invoked after the lock is released, so they run without holding it.
            if (action != null)
            {
                action.Invoke();
            }
        }
        
        /// <summary>
        /// Before the first navigation the action is queued and all queued ones run in order; after
        /// it, the action runs at once on the caller's thread.
        /// </summary>
        protected void RunOnFirstNavigationTo(Action action)
        {
            lock (lockNavigatedTo)
            {
                if (!isNavigatedTo)
                {
                    queueNavigatedTo.Enqueue(action);

                    // Nulling the local skips the immediate invoke below, leaving the action for
                    // OnNavigatedTo.
                    action = null;
                }
            }

            if (action != null)
            {
                action.Invoke();
            }
        }
        
        protected override void OnParentSet()
        {
            base.OnParentSet();
            if (this.hasParent && this.Parent == null)
            {
                this.Closed?.Invoke(this, EventArgs.Empty);
            }
            // Updated after the check, so the comparison above sees the state from before this
            // call.
            this.hasParent = this.Parent != null;
        }
        
        /// <summary>
        /// Polls every 100 ms until IsVisible matches the target and never times out. The do-while
        /// always waits at least once, even when the target is already met.
        /// </summary>
        protected async Task DelayUntilTargetVisibility(bool isVisible = true)
        {
            int delayMs = 100;

            do
            {
                Trace.WriteLine($"{this.GetType().Name}.{nameof(this.IsVisible)}: {this.IsVisible}, target:{isVisible} → wait {delayMs} ms");
                await Task.Delay(delayMs);
            }
            while (this.IsVisible != isVisible);
        }
    }
}
