/*
 * Runs a multi-step wizard on a carousel whose Children hold only the current step, plus the
 * neighbour during a transition. On first appearance it snapshots the child StepPages, sets their
 * buttons, subscribes to their events and removes every child but the first. Each step event
 * raises a cancellable request. Unless a handler cancels it, the wizard moves to the adjacent
 * step. After half a second it removes the page left behind and cleans up the old step.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Collections.Generic;
using DalveTra.MeteoStation.Mobile.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI
{
    public class WizardPage : CarouselPage
    {
        public static readonly Color GradientStartColor = (Color)Application.Current.Resources["colorWizardGradientStart"];
        public static readonly Color GradientEndColor = (Color)Application.Current.Resources["colorWizardGradientEnd"];
        /// <summary>
        /// Makes OnAppearing set up the steps only once, because that setup removes the children it
        /// reads.
        /// </summary>
        private bool isInitialized = false;
        /// <summary>
        /// Holds the full ordered list of steps. Children holds only the visible ones, so
        /// navigation indexes into this array.
        /// </summary>
        private StepPage[] pages;
        /// <summary>
        /// Holds the key of each step in the same order as pages, so a key's index is also its
        /// index in pages.
        /// </summary>
        private string[] pageOrder;
        internal event CancelEventHandler SkipPageRequested;
        internal event CancelEventHandler NextPageRequested;
        internal event CancelEventHandler PreviousPageRequested;
        internal event CancelEventHandler FinishRequested;
        public bool AutoTransition { get; set; } = true;
        /// <summary>
        /// Records the direction of the latest transition, so the delayed CurrentPageChanged
        /// handler knows which end of Children holds the page left behind.
        /// </summary>
        private bool isLastStepForward = true;

        public WizardPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        protected override bool OnBackButtonPressed()
        {
            var stepPage = CurrentPage as StepPage;
            // A step that prompts on exit handles the back press itself, and its result decides
            // whether the press is consumed.
            if (stepPage != null && stepPage.PromptOnExit)
                return stepPage.SendBackButtonPressed();
            if (stepPage != null)
                stepPage.CleanUpOnDisappearing();
            return base.OnBackButtonPressed();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (isInitialized) return;

            // Cast throws if any child is not a StepPage.
            pages = Children.Cast<StepPage>().ToArray();
            pageOrder = pages.Select(t => GetPageId(t)).ToArray();

            foreach (var page in pages)
            {
                // The last step offers only Finish. Steps with ManuallyManageButtons keep whatever
                // buttons they set themselves.
                if (page == pages.Last())
                    page.AllowFinish = true;
                else if (!page.ManuallyManageButtons)
                {
                    if (page != pages.First())
                        page.AllowBack = true;
                    page.AllowNext = true;
                }

                SubscribeSteps(page);
            }

            // Removes children from the end down to index 1, leaving only the first step in the
            // carousel.
            for (int i = pages.Length - 1; i > 0; i--)
                Children.Remove(pages[i]);

            CurrentPage = pages.First();

        #pragma warning disable 1998
            CurrentPageChanged += async (s, e) => 
            {
                // The wait gives the carousel time to settle. A forward move appends, so the old
                // page is first. A backward move inserts at 0, so the old page is last.
                await Task.Delay(500);

                if (Children.Count > 1)
                {
                    if (isLastStepForward)
                    {
                        var last = Children.FirstOrDefault();
                        Children.Remove(last);
                    }
                    else
                    {
                        var last = Children.LastOrDefault();
                        Children.Remove(last);
                    }
                }
            };
        #pragma warning restore 1998
            var currentPage = CurrentPage as StepPage;
            currentPage.InitializeOnAppearing();
            isInitialized = true;
        }

        private string GetPageId(Page page)
        {
            // Element.Id is a per-instance Guid, so two steps of the same type still get distinct
            // keys.
            return $"{page.GetType().Name}{page.Id}";
        }

        private void SubscribeSteps(StepPage page)
        {
            if (page != null)
            {
                page.Back += StepPage_Back;
                page.Next += StepPage_Next;
                page.Skip += StepPage_Skip;
                page.Finish += StepPage_Finish;
            }
        }

        void StepPage_Back(object sender, EventArgs e)
        {
            ((StepPage)CurrentPage).Message = string.Empty;

            var args = new CancelEventArgs();
            PreviousPageRequested?.Invoke(sender, args);

            if (!args.Cancel && AutoTransition)
                TransitionToAdjacentPage(false);
        }

        void StepPage_Next(object sender, EventArgs e)
        {
            var currentPage = CurrentPage as StepPage;
            currentPage.Message = string.Empty;
            // Activity starts before the request is raised, so handlers that do work run while it
            // is shown.
            currentPage.StartActivity();
            var args = new CancelEventArgs();
                NextPageRequested?.Invoke(sender, args);

            if (!args.Cancel && AutoTransition)
                TransitionToAdjacentPage(true);
        }

        void StepPage_Skip(object sender, EventArgs e)
        {
            var args = new CancelEventArgs();

            SkipPageRequested?.Invoke(sender, args);

            if (!args.Cancel && AutoTransition)
                TransitionToAdjacentPage(true);
        }

        void StepPage_Finish(object sender, EventArgs e)
        {
            var args = new CancelEventArgs();
            FinishRequested?.Invoke(sender, args);
        }

        public void TransitionToAdjacentPage(bool isNext)
        {
            var pageKey = GetPageId(CurrentPage);
            var currentIndex = Array.IndexOf(pageOrder, pageKey);
            // Example: if the current key is at index 1, moving forward gives index 2 and moving
            // back gives 0.
            var nextIndex = currentIndex + (isNext ? 1 : -1);

            var nextPage = pages[nextIndex];

            TransitionToPage(nextPage, isNext);
        }

        public void TransitionToPage(StepPage page, bool asNext)
        {
            isLastStepForward = asNext;

            // Inserting at the end that matches the direction keeps the carousel order the same as
            // the step order.
            if (asNext)
                Children.Add(page);
            else
                Children.Insert(0, page);
            
            var oldPage = CurrentPage as StepPage;
            CurrentPage = page;
            page.InitializeOnAppearing();
            Action cleanupOldPage = () => {
                oldPage?.CleanUpOnDisappearing();
            };
            // The old page is cleaned up on the main thread after a 500 ms wait, the same delay
            // used before the page left behind is removed.
            ETask.Run(async () => {
                await Task.Delay(500);
                Device.BeginInvokeOnMainThread(cleanupOldPage);
            });
        }
    }
}
