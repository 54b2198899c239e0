/*
 * Shows a sequence of StepView children one at a time inside a single grid cell and slides between
 * them. Every StepView child is recorded in an ordered list; the first stays visible and later
 * children start hidden. The list's ends decide each step's Back/Next/Finish flags. Back, Next,
 * Skip and Finish button events from the steps are passed on as cancelable events, and unless a
 * handler cancels and while AutoTransition is on, the view animates to the neighbouring step. The
 * hosting page's Appearing and Disappearing are forwarded to whichever step is visible, and the
 * hook is dropped once that page leaves the navigation stack.
 */
using CommunityToolkit.Mvvm.Messaging;
using DalveTra.MeteoStation.Localization;
using DalveTra.MeteoStation.Mobile.Extensions;

namespace DalveTra.MeteoStation.Mobile.UI;

public class StepByStepView : Grid
{
    /// <summary>
    /// Derived from visibility rather than a stored index: the first visible entry in list order
    /// wins, and the result is null when the list is empty or every step is hidden.
    /// </summary>
    public StepView CurrentStep => stepItems.FirstOrDefault(x => x.IsVisible);
    public Page ParentPage { get; private set; }
    public bool AutoTransition { get; set; } = true;

    /// <summary>
    /// A handler sets Cancel to true to stop the automatic transition that follows; for
    /// FinishRequested the Cancel value is never read afterwards.
    /// </summary>
    internal event CancelEventHandler SkipPageRequested;
    internal event CancelEventHandler NextPageRequested;
    internal event CancelEventHandler PreviousPageRequested;
    internal event CancelEventHandler FinishRequested;
    internal event EventHandler<StepView> StepTransitioned;

    /// <summary>
    /// Only StepView children are recorded here, in step order, which is the order adjacent
    /// transitions follow; Children and this list are kept in the same order by Introduce and Swap.
    /// </summary>
    List<StepView> stepItems = new();
    /// <summary>
    /// Animation lengths in milliseconds, passed to Animation.Commit; the backwards slide uses the
    /// shorter one.
    /// </summary>
    const uint transitionDurationNext = 750;
    const uint transitionDurationBack = 620;

    /// <summary>
    /// One star row and one star column put every step in the same cell, stacked, so visibility
    /// alone decides which step is seen.
    /// </summary>
    public StepByStepView()
    {
        ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
        RowDefinitions.Add(new RowDefinition(GridLength.Star));
    }

    // On MAUI InitializeComponent(), ContentPage isn't available yet
    protected override void OnParentSet()
    {
        base.OnParentSet();

        // Detaching first keeps a re-parent from leaving handlers on the old page or attaching
        // them twice to the same page.
        UnsubscribeParentPage();
        SubscribeParentPage();
    }

    void SubscribeParentPage()
    {
        // Stays null while there is no parent, so no page events are hooked until the view is
        // attached to a page.
        ParentPage = Parent?.GetPage();
        if (ParentPage != null)
        {
            ParentPage.Appearing += ParentPage_Appearing;
            ParentPage.Disappearing += ParentPage_Disappearing;
            ParentPage.NavigatedFrom += ParentPage_NavigatedFrom;
        }
    }

    void UnsubscribeParentPage()
    {
        if (ParentPage != null)
        {
            ParentPage.Appearing -= ParentPage_Appearing;
            ParentPage.Disappearing -= ParentPage_Disappearing;
            ParentPage.NavigatedFrom -= ParentPage_NavigatedFrom;
        }

        ParentPage = null;
    }

    // Apparently, Appearing is not fired for the first step view
    // Maui.Pages.ContentView.OnPagePropertyChanged() called by
    // Maui.Pages.ContentView.OnSetPage() also doesn't work properly
    void ParentPage_Appearing(object sender, EventArgs e)
    {
        InitializeOnAppearing();
    }

    void ParentPage_Disappearing(object sender, EventArgs e)
    {
        CleanUpOnDisappearing();
    }


    void ParentPage_NavigatedFrom(object sender, NavigatedFromEventArgs e)
    {
        // A page that is merely covered by a pushed page stays subscribed, so its Appearing can
        // reach the current step again when it returns.
        if (ParentPage != null)
        {
            // if not in stack, this was the last time the page was visible
            if (!MainPage.ContentNavigation.NavigationStack.Contains(ParentPage))
            {
                UnsubscribeParentPage(); // NavigatedFrom is always raised whenever a page goes to the background

            }
        }
    }

    /// <summary>
    /// Public so the host can start the visible step directly; does nothing while no step is
    /// visible.
    /// </summary>
    public void InitializeOnAppearing()
    {
        CurrentStep?.InitializeOnAppearing();
    }

    public void CleanUpOnDisappearing()
    {
        CurrentStep?.CleanUpOnDisappearing();
    }


    #region Stepping

    /// <summary>
    /// Adding steps A, B and C in turn leaves A visible and B and C hidden, because hiding depends
    /// only on whether a step is already registered.
    /// </summary>
    protected override void OnChildAdded(Element child)
    {
        base.OnChildAdded(child);

        if (child is VisualElement visual)
        {
            if (stepItems.Any())
            {
                visual.IsVisible = false;
            }

            // Introduce(StepView, bool) and Swap register the step before inserting it into
            // Children, which raises this method again; the check stops a second registration and
            // a second set of event handlers.
            if (!stepItems.Contains<VisualElement>(visual))
            {
                Introduce(visual);
            }
        }
    }

    protected override void OnChildRemoved(Element child, int oldLogicalIndex)
    {
        // Handlers come off first so a removed step's buttons no longer drive this view; if it was
        // the last step, the new last step gets Finish instead of Next unless it manages its own
        // buttons.
        if (child is StepView stepView)
        {
            UnsubscribeSteps(stepView);
            bool wasLast = stepView == stepItems.LastOrDefault();
            stepItems.Remove(stepView);

            // make sure the new last step cannot move forwards
            var newLast = stepItems.LastOrDefault();
            if (wasLast && newLast != null && !newLast.ManuallyManageButtons)
            {
                newLast.AllowNext = false;
                newLast.AllowFinish = true;
            }
        }

        base.OnChildRemoved(child, oldLogicalIndex);
    }

    void Introduce(VisualElement visual)
    {
        if (visual is StepView stepView)
        {
            Introduce(stepView);
        }
    }

    /// <summary>
    /// A null index appends and any other value inserts at that position. After subscribing, a step
    /// that lands last gets Finish without Next, and every other step is reset through Reintroduce.
    /// For example, with A and B present, appending C gives C Finish only, A Next without Back, and
    /// B both Back and Next.
    /// </summary>
    void Introduce(StepView stepView, int? index = null)
    {
        // index is null: add to end of collection
        if (index == null)
        {
            stepItems.Add(stepView);
        }
        // otherwise, insert into chosen index
        else
        {
            stepItems.Insert((int)index, stepView);
        }

        SubscribeSteps(stepView);

        // Steps that manage their own buttons are still registered and subscribed, but their flags
        // are left to the step itself.
        if(stepView.ManuallyManageButtons)
            return;

        // make sure first step isn't allowed to go back
        // make sure last step cannot move forwards
        if (stepView == stepItems.Last())
        {
            stepView.AllowFinish = true;
            stepView.AllowNext = false;

            if (stepItems.Count > 1)
            {
                int i = stepItems.Count;
                // Resetting the other steps gives the former last step its Next button back and
                // makes sure the first step has no Back.
                stepItems.ForEach(e => { if (e != stepView && e != null) { Reintroduce(e) ; } i--; });
            }
        }
        else
        {
            Reintroduce(stepView);
        }
    }

    /// <summary>
    /// Inserts relative to the visible step: asNext places it right after, otherwise it takes the
    /// current index and pushes the current step one later. Registering before Insert means
    /// OnChildAdded only hides it; with no steps yet, Add goes through OnChildAdded, which
    /// registers it and leaves it visible.
    /// </summary>
    public void Introduce(StepView stepView, bool asNext)
    {
        if (stepItems.Any())
        {
            // determine index of current step
            var index = stepItems.IndexOf(CurrentStep);

            // increment by 1 to place it after
            if (asNext)
            {
                index += 1;
            }

            Introduce(stepView, index);
            Insert(index, stepView);
        }
        else
        {
            Add(stepView);
        }
    }

    /// <summary>
    /// Removal goes through OnChildRemoved, which unregisters the step and moves Finish to the new
    /// last step; steps that are not registered are ignored.
    /// </summary>
    public void Exclude(StepView stepView)
    {
        if (stepItems.IndexOf(stepView) >= 0)
        {
            Remove(stepView);
        }
    }



    /// <summary>
    /// Acts only when both steps are registered and out of order: leading at 3 and following at 1
    /// are swapped, and steps already in order are left alone.
    /// </summary>
    public void EnforceOrder(StepView leadingStep, StepView followingStep)
    {
        if (stepItems.Any())
        {
            // get their indexes
            var indexLeading = stepItems.IndexOf(leadingStep);
            var indexFollowing = stepItems.IndexOf(followingStep);

            // if leading step exists and comes before following step
            if (indexLeading >= 0 && indexFollowing >= 0 && indexFollowing < indexLeading)
            {
                // swap positions
                Swap(leadingStep, followingStep);
            }
        }
    }

    /// <summary>
    /// Removing the higher index first keeps the lower index valid. Each RemoveAt unregisters
    /// through OnChildRemoved, Introduce re-registers the steps at exchanged positions, and Insert
    /// then hides them through OnChildAdded. Example: with [A,B,C] and swapping A and C, the
    /// removals leave [B], then C goes in at 0 and A at 2, giving [C,B,A] in both collections.
    /// </summary>
    public void Swap(StepView a, StepView b)
    {
        // take current step item indexes
        int i = stepItems.IndexOf(a);
        int j = stepItems.IndexOf(b);
        if (i >= 0 && j >= 0)
        {
            // take max index
            var max = Math.Max(i, j);
            // take min index
            var min = Math.Min(i, j);

            // swap grid children indexes
            var first = Children[max];
            var second = Children[min];

            // swap step items indexes
            var firstStep = stepItems[max];
            var secondStep = stepItems[min];

            // remember the visible step, since re-inserted children start hidden
            var current = CurrentStep;

            // remove children temporarily
            RemoveAt(max);
            RemoveAt(min);

            // swap them back into the collection
            Introduce(firstStep, min);
            Introduce(secondStep, max);

            // swap grid children back to original position
            Insert(min, first);
            Insert(max, second);

            if (current != null)
            {
                current.IsVisible = true;
            }
        }
    }

    /// <summary>
    /// Gives a non-final step the flags Next without Finish; every caller passes a step other than
    /// the current last one.
    /// </summary>
    void Reintroduce(StepView stepView)
    {
        if (!stepView.ManuallyManageButtons)
        {
            // The first step has AllowBack cleared here.
            if (stepView != stepItems.First())
            {
                stepView.AllowBack = true;
            }
            else
            {
                stepView.AllowBack = false;
            }
            stepView.AllowNext = true;
            stepView.AllowFinish = false;
        }
    }

    #endregion Stepping

    #region Events

    void SubscribeSteps(StepView page)
    {
        if (page != null)
        {
            page.Back += StepPage_Back;
            page.Next += StepPage_Next;
            page.Skip += StepPage_Skip;
            page.Finish += StepPage_Finish;
        }
    }

    void UnsubscribeSteps(StepView page)
    {
        if (page != null)
        {
            page.Back -= StepPage_Back;
            page.Next -= StepPage_Next;
            page.Skip -= StepPage_Skip;
            page.Finish -= StepPage_Finish;
        }
    }

    void StepPage_Back(object sender, EventArgs e)
    {
        // The sender is passed on so handlers know which step raised the button; with
        // AutoTransition off, the host has to call one of the Transition methods itself.
        CurrentStep.Message = string.Empty;
        CancelEventArgs cancel = new();
        PreviousPageRequested?.Invoke(sender, cancel);

        if (!cancel.Cancel)
        {
            if (AutoTransition)
            {
                TransitionBackwards();
            }
        }
    }

    void StepPage_Next(object sender, EventArgs e)
    {
        StepView currentStepView = CurrentStep;
        currentStepView.Message = string.Empty;
        // The activity starts before handlers run, so it is already showing while a
        // NextPageRequested handler works.
        currentStepView.StartActivity();

        CancelEventArgs cancel = new();
        NextPageRequested?.Invoke(sender, cancel);

        if (!cancel.Cancel)
        {
            if (AutoTransition)
            {
                TransitionForwards();
            }
        }
    }

    /// <summary>
    /// Unlike Next, neither the message nor the activity of the current step is touched; otherwise
    /// it moves forward the same way.
    /// </summary>
    void StepPage_Skip(object sender, EventArgs e)
    {
        CancelEventArgs cancel = new();
        SkipPageRequested?.Invoke(sender, cancel);

        if (!cancel.Cancel)
        {
            if (AutoTransition)
            {
                TransitionForwards();
            }
        }
    }

    /// <summary>
    /// Only raises FinishRequested; no transition follows, whatever the handlers set.
    /// </summary>
    void StepPage_Finish(object sender, EventArgs e)
    {
        CancelEventArgs cancel = new();
        FinishRequested?.Invoke(sender, cancel);
    }

    #endregion Events

    #region Transitions

    /// <summary>
    /// Moves by list position: from index 2 forwards goes to 3 and backwards to 1. Past either end
    /// the List indexer throws ArgumentOutOfRangeException, which the first step's missing Back and
    /// the last step's missing Next keep the buttons from reaching.
    /// </summary>
    public void TransitionToAdjacentPage(bool reverse = false)
    {
        // determines going forwards or backwards
        var index = stepItems.IndexOf(CurrentStep);
        var newIndex = index + (reverse ? -1 : 1);

        StepView step = stepItems[newIndex];
        TransitionToPage(step, reverse);
    }

    public void TransitionForwards()
    {
        bool reverse = false;
        TransitionToAdjacentPage(reverse);
    }

    public void TransitionForwards(StepView step)
    {
        bool reverse = false;
        TransitionToPage(step, reverse);
    }

    public void TransitionBackwards()
    {
        bool reverse = true;
        TransitionToAdjacentPage(reverse);
    }

    public void TransitionBackwards(StepView step)
    {
        bool reverse = true;
        TransitionToPage(step, reverse);
    }

    public void TransitionToPage(StepView page, bool reverse)
    {
        // Read before the transition, because the entry animation makes the new step visible at
        // once.
        StepView previousPage = CurrentStep;

        TransitionBetween(this, previousPage, page, reverse);
        // Raised right after the animation is started, not when it completes.
        StepTransitioned?.Invoke(this, page);
    }

    /// <summary>
    /// Marks both steps as in transition, disables the old one and starts the animation, which
    /// shows the new step at once, before initializing it. A non-manual new step with a running
    /// activity has it stopped, and otherwise is enabled; a manual step is enabled only when no
    /// activity runs.
    /// </summary>
    static void TransitionBetween(VisualElement container, StepView oldStep, StepView newStep, bool reverse)
    {
        BeginTransitionState(oldStep, newStep);
        oldStep.ChangeEnabledState(false);

        TransitionAnimated(container, oldStep, newStep, reverse);
        newStep.InitializeOnAppearing();
        if (!newStep.ManuallyManageButtons)
        {
            if (newStep.IsActivityRunning)
            {
                newStep.StopActivity();
            }
            else
            {
                newStep.ChangeEnabledState(true);
            }
        }
        else
        {
            if (!newStep.IsActivityRunning)
            {
                newStep.ChangeEnabledState(true);
            }
        }

        // on a separate thread, let transition completion happen
        Task.Run(async () =>
        {
            // Cleanup of the old step runs 500 ms after the start, and is sent back to the main
            // thread because it touches UI elements.
            await Task.Delay(500);

            MainThread.BeginInvokeOnMainThread(() =>
            {
                oldStep?.CleanUpOnDisappearing();
            });
        });
    }

    /// <summary>
    /// Transition state is cleared by EndTransitionState, either when the committed animation
    /// finishes or straight away in TransitionSimple.
    /// </summary>
    static void BeginTransitionState(VisualElement oldStep, VisualElement newStep)
    {
        UpdateTransitionState(oldStep, true);
        UpdateTransitionState(newStep, true);
    }

    static void EndTransitionState(VisualElement oldStep, VisualElement newStep)
    {
        UpdateTransitionState(oldStep, false);
        UpdateTransitionState(newStep, false);
    }

    static void UpdateTransitionState(VisualElement step, bool state)
    {
        // Elements that are not StepView have no transition flag and are skipped.
        if (step is StepView view)
        {
            view.IsInTransition = state;
        }
    }

    /// <summary>
    /// Swaps visibility instantly with no animation and clears the transition state straight away.
    /// </summary>
    static void TransitionSimple(VisualElement container, VisualElement oldStep, VisualElement newStep, bool reverse)
    {
        newStep.IsVisible = true;
        oldStep.IsVisible = false;

        EndTransitionState(oldStep, newStep);
    }

    static void TransitionAnimated(VisualElement container, VisualElement oldStep, VisualElement newStep, bool reverse)
    {
        uint length = reverse ? transitionDurationBack : transitionDurationNext;

        Transition transition = new SlideStackTransition();
        Animation animation = transition.GetComposite(container, oldStep, newStep, reverse);
        // The composite itself runs with no easing; each child animation keeps its own. The
        // finished callback clears the transition state, then runs the composite's Finished, which
        // hides the old step.
        animation.Commit(container, nameof(TransitionAnimated), length: length, easing: null, finished: (d, b) =>
        {
            EndTransitionState(oldStep, newStep);
            animation.Finished?.Invoke();
        });
    }

    #endregion Transitions

    #region Animations

    /// <summary>
    /// Builds entry and exit animations and places them on the composite's 0 to 1 timeline using
    /// the begin and finish fractions.
    /// </summary>
    abstract class Transition
    {
        public abstract Animation GetEntry(VisualElement container, VisualElement element, bool reverse);
        public abstract Animation GetExit(VisualElement container, VisualElement element, bool reverse);
        public virtual Easing EntryEasing { get; set; } = Easing.CubicInOut;
        public virtual Easing ExitEasing { get; set; } = Easing.CubicInOut;
        public virtual double EntryBeginAt { get; set; }
        public virtual double EntryFinishAt { get; set; } = 1;
        public virtual double ExitBeginAt { get; set; }
        public virtual double ExitFinishAt { get; set; } = 1;

        public virtual Animation GetComposite(VisualElement container, VisualElement previous, VisualElement next, bool reverse)
        {
            Animation exit = GetExit(container, previous, reverse);
            Animation entry = GetEntry(container, next, reverse);

            Animation composite = new Animation();

            // Reverse mirrors the windows and swaps which animation uses which. With EntryFinishAt
            // 0.83, forwards puts the exit on 0 to 1 and the entry on 0 to 0.83; backwards puts
            // the entry on 0 to 1 and the exit on 0.17 to 1.
            if (reverse)
            {
                composite.Add(1 - ExitFinishAt, 1 - ExitBeginAt, entry);
                composite.Add(1 - EntryFinishAt, 1 - EntryBeginAt, exit);
            }
            else
            {
                composite.Add(ExitBeginAt, ExitFinishAt, exit);
                composite.Add(EntryBeginAt, EntryFinishAt, entry);
            }

            // Hiding the old step leaves only the new one visible, which CurrentStep depends on.
            composite.Finished = () => previous.IsVisible = false;

            return composite;
        }
    }

    /// <summary>
    /// With a 400-wide container, forwards the new step slides 400 to 0 while the old one slides 0
    /// to -200; backwards the new step slides -200 to 0 and the old one 0 to 400.
    /// </summary>
    class SlideStackTransition : Transition
    {
        public override double EntryFinishAt { get; set; } = 0.83;

        public override Animation GetEntry(VisualElement container, VisualElement element, bool reverse)
        {
            var width = container.Width;
            var start = reverse ? -(width / 2) : width;
            var end = 0;

            // Applied while the composite is being built, so the new step is placed off to the
            // side and visible before the first frame, and the width is read at that moment.
            element.TranslationX = start;
            element.IsVisible = true;

            return new Animation((x) => element.TranslationX = x, start, end, EntryEasing);
        }

        public override Animation GetExit(VisualElement container, VisualElement element, bool reverse)
        {
            var width = container.Width;
            var start = 0;
            var end = reverse ? width : -(width / 2);

            element.TranslationX = start;

            return new Animation((x) => element.TranslationX = x, start, end, ExitEasing);
        }
    }

    /// <summary>
    /// The mirror image of the stacked slide: with width 400, forwards the new step slides 200 to 0
    /// and the old one 0 to -400; backwards the new step slides -400 to 0 and the old one 0 to 200.
    /// </summary>
    class SlideUnstackTransition : Transition
    {
        public override double EntryFinishAt { get; set; } = 0.83;

        public override Animation GetEntry(VisualElement container, VisualElement element, bool reverse)
        {
            var width = container.Width;
            var start = reverse ? -width : width / 2;
            var end = 0;

            element.TranslationX = start;
            element.IsVisible = true;

            return new Animation((x) => element.TranslationX = x, start, end, EntryEasing);
        }

        public override Animation GetExit(VisualElement container, VisualElement element, bool reverse)
        {
            var width = container.Width;
            var start = 0;
            var end = reverse ? width / 2 : -width;

            element.TranslationX = start;

            return new Animation((x) => element.TranslationX = x, start, end, ExitEasing);
        }
    }

    /// <summary>
    /// Turns steps about the Y axis through 180 degrees, with springy easing.
    /// </summary>
    class FlipTransition : Transition
    {
        public override Easing EntryEasing { get; set; } = Easing.SpringOut;
        public override Easing ExitEasing { get; set; } = Easing.SpringOut;

        public override Animation GetEntry(VisualElement container, VisualElement element, bool reverse)
        {
            int height = 180;
            int half = height / 2;
            int start = reverse ? -height : height;
            int end = 0;

            element.RotationY = start;

            return new Animation((x) =>
            {
                // The entering step turns visible once the angle is below 90; from the backwards
                // start of -180 that holds from the first frame, and the finished callback shows
                // it in any case.
                if (x < Math.Abs(half))
                {
                    element.IsVisible = true;
                }
                element.RotationY = x;
            }, start, end, EntryEasing, () => element.IsVisible = true);
        }

        public override Animation GetExit(VisualElement container, VisualElement element, bool reverse)
        {
            int height = 180;
            int half = height / 2;
            int start = 0;
            int end = reverse ? height : -height;

            element.RotationY = start;

            return new Animation((x) =>
            {
                // Past 90 degrees the exiting step is hidden and its rotation is no longer
                // updated; the finished callback hides it as well.
                if (x > half)
                {
                    element.IsVisible = false;
                    return;
                }
                element.RotationY = x;
            }, start, end, ExitEasing, () => element.IsVisible = false);
        }
    }

    #endregion Animations
}
