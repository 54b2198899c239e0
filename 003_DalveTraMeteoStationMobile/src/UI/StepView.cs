/*
 * Defines a wizard step as a ContentView that takes its look from a StepPageLayout control
 * template and keeps its state in bindable properties: which navigation buttons may be used, their
 * texts, colours and styles, a busy flag, an input-enabled flag and a message. The constructor
 * fixes which buttons exist. The AllowBack and AllowNext flags are then coerced against that
 * choice, so a step built without a Back or Next button can never enable it. Button clicks come in
 * through the OnXButtonClick handlers and go out as the Back, Next, Skip and Finish events with
 * the step as sender. StartActivity and StopActivity switch the busy flag and input together.
 */
using Text = DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Localization.Text;

namespace DalveTra.MeteoStation.Mobile.UI;

/// <summary>
/// One step of a <see cref="StepByStepView"/>: its content is shown inside <see cref="StepPageLayout"/>,
/// above the Back/Next/Skip/Finish buttons and the busy indicator, which bind to this view.
/// </summary>
public class StepView : ContentView
{
    /// <summary>
    /// Coercion ANDs the requested value with the choice made at construction. With left or
    /// showPrevButton false, setting AllowBack to true stores false. Coercion runs on each set, and
    /// hasBackButton cannot change once the constructor has run.
    /// </summary>
    public static readonly BindableProperty AllowBackProperty = BindableProperty.Create(nameof(AllowBack), typeof(bool), typeof(StepView), false,
        coerceValue: (b, v) => ((StepView)b).hasBackButton && (bool)v);
    /// <summary>
    /// Same rule for Next: AllowNext can hold true only when the constructor's right argument was
    /// true.
    /// </summary>
    public static readonly BindableProperty AllowNextProperty = BindableProperty.Create(nameof(AllowNext), typeof(bool), typeof(StepView), false,
        coerceValue: (b, v) => ((StepView)b).hasNextButton && (bool)v);
    /// <summary>
    /// Skip and Finish have no matching button flag, so they store whatever value is set.
    /// </summary>
    public static readonly BindableProperty AllowSkipProperty = BindableProperty.Create(nameof(AllowSkip), typeof(bool), typeof(StepView), false);
    public static readonly BindableProperty AllowFinishProperty = BindableProperty.Create(nameof(AllowFinish), typeof(bool), typeof(StepView), false);
    public static readonly BindableProperty BackButtonTextProperty = BindableProperty.Create(nameof(BackButtonText), typeof(string), typeof(StepView));
    public static readonly BindableProperty NextButtonTextProperty = BindableProperty.Create(nameof(NextButtonText), typeof(string), typeof(StepView));
    public static readonly BindableProperty SkipButtonTextProperty = BindableProperty.Create(nameof(SkipButtonText), typeof(string), typeof(StepView));
    public static readonly BindableProperty FinishButtonTextProperty = BindableProperty.Create(nameof(FinishButtonText), typeof(string), typeof(StepView));
    public static readonly BindableProperty BackButtonColorProperty = BindableProperty.Create(nameof(BackButtonColor), typeof(Color), typeof(StepView));
    public static readonly BindableProperty NextButtonColorProperty = BindableProperty.Create(nameof(NextButtonColor), typeof(Color), typeof(StepView));
    public static readonly BindableProperty SkipButtonColorProperty = BindableProperty.Create(nameof(SkipButtonColor), typeof(Color), typeof(StepView));
    public static readonly BindableProperty FinishButtonColorProperty = BindableProperty.Create(nameof(FinishButtonColor), typeof(Color), typeof(StepView));
    public static readonly BindableProperty BackButtonStyleProperty = BindableProperty.Create(nameof(BackButtonStyle), typeof(Style), typeof(StepView));
    public static readonly BindableProperty NextButtonStyleProperty = BindableProperty.Create(nameof(NextButtonStyle), typeof(Style), typeof(StepView));
    public static readonly BindableProperty SkipButtonStyleProperty = BindableProperty.Create(nameof(SkipButtonStyle), typeof(Style), typeof(StepView));
    public static readonly BindableProperty FinishButtonStyleProperty = BindableProperty.Create(nameof(FinishButtonStyle), typeof(Style), typeof(StepView));
    /// <summary>
    /// Normally changed together through StartActivity, StopActivity and ChangeEnabledState. A new
    /// step starts idle with input enabled.
    /// </summary>
    public static readonly BindableProperty IsActivityRunningProperty = BindableProperty.Create(nameof(IsActivityRunning), typeof(bool), typeof(StepView), false);
    public static readonly BindableProperty IsInputEnabledProperty = BindableProperty.Create(nameof(IsInputEnabled), typeof(bool), typeof(StepView), true);
    /// <summary>
    /// Message starts empty and IsMessageError starts true, so a message set without touching the
    /// flag is treated as an error.
    /// </summary>
    public static readonly BindableProperty MessageProperty = BindableProperty.Create(nameof(Message), typeof(string), typeof(StepView), string.Empty);
    public static readonly BindableProperty IsMessageErrorProperty = BindableProperty.Create(nameof(IsMessageError), typeof(bool), typeof(StepView), true);
    /// <summary>
    /// Layout defaults: the content row sizes to its content, the button row is 48 units high, and
    /// content gets 20 units of padding on every side.
    /// </summary>
    public static readonly BindableProperty ContentRowHeightProperty = BindableProperty.Create(nameof(ContentRowHeight), typeof(GridLength), typeof(StepView), GridLength.Auto);
    public static readonly BindableProperty StepButtonRowHeightProperty = BindableProperty.Create(nameof(StepButtonRowHeight), typeof(GridLength), typeof(StepView), new GridLength(48));
    public static readonly BindableProperty ContentPaddingProperty = BindableProperty.Create(nameof(ContentPadding), typeof(Thickness), typeof(StepView), new Thickness(20));
    public static readonly BindableProperty ShowBackgroundImageProperty = BindableProperty.Create(nameof(ShowBackgroundImage), typeof(bool), typeof(StepView), false);
    /// <summary>
    /// The callback maps the flag to VerticalOptions, Fill when true and Start when false. It runs
    /// only when the value actually changes, so setting false on a fresh step does nothing and
    /// relies on the constructor having already set Start.
    /// </summary>
    public static readonly BindableProperty ExpandVerticallyProperty = BindableProperty.Create(nameof(ExpandVertically), typeof(bool), typeof(StepView), false,
        propertyChanged: (b, o, n) => ((StepView)b).VerticalOptions = (bool)n ? LayoutOptions.Fill : LayoutOptions.Start);

    public bool AllowBack { get => (bool)GetValue(AllowBackProperty); set => SetValue(AllowBackProperty, value); }
    public bool AllowNext { get => (bool)GetValue(AllowNextProperty); set => SetValue(AllowNextProperty, value); }
    public bool AllowSkip { get => (bool)GetValue(AllowSkipProperty); set => SetValue(AllowSkipProperty, value); }
    public bool AllowFinish { get => (bool)GetValue(AllowFinishProperty); set => SetValue(AllowFinishProperty, value); }
    public string BackButtonText { get => (string)GetValue(BackButtonTextProperty); set => SetValue(BackButtonTextProperty, value); }
    public string NextButtonText { get => (string)GetValue(NextButtonTextProperty); set => SetValue(NextButtonTextProperty, value); }
    public string SkipButtonText { get => (string)GetValue(SkipButtonTextProperty); set => SetValue(SkipButtonTextProperty, value); }
    public string FinishButtonText { get => (string)GetValue(FinishButtonTextProperty); set => SetValue(FinishButtonTextProperty, value); }
    public Color BackButtonColor { get => (Color)GetValue(BackButtonColorProperty); set => SetValue(BackButtonColorProperty, value); }
    public Color NextButtonColor { get => (Color)GetValue(NextButtonColorProperty); set => SetValue(NextButtonColorProperty, value); }
    public Color SkipButtonColor { get => (Color)GetValue(SkipButtonColorProperty); set => SetValue(SkipButtonColorProperty, value); }
    public Color FinishButtonColor { get => (Color)GetValue(FinishButtonColorProperty); set => SetValue(FinishButtonColorProperty, value); }
    public Style BackButtonStyle { get => (Style)GetValue(BackButtonStyleProperty); set => SetValue(BackButtonStyleProperty, value); }
    public Style NextButtonStyle { get => (Style)GetValue(NextButtonStyleProperty); set => SetValue(NextButtonStyleProperty, value); }
    public Style SkipButtonStyle { get => (Style)GetValue(SkipButtonStyleProperty); set => SetValue(SkipButtonStyleProperty, value); }
    public Style FinishButtonStyle { get => (Style)GetValue(FinishButtonStyleProperty); set => SetValue(FinishButtonStyleProperty, value); }
    public bool IsActivityRunning { get => (bool)GetValue(IsActivityRunningProperty); set => SetValue(IsActivityRunningProperty, value); }
    public bool IsInputEnabled { get => (bool)GetValue(IsInputEnabledProperty); set => SetValue(IsInputEnabledProperty, value); }
    public string Message { get => (string)GetValue(MessageProperty); set => SetValue(MessageProperty, value); }
    public bool IsMessageError { get => (bool)GetValue(IsMessageErrorProperty); set => SetValue(IsMessageErrorProperty, value); }
    public GridLength ContentRowHeight { get => (GridLength)GetValue(ContentRowHeightProperty); set => SetValue(ContentRowHeightProperty, value); }
    public GridLength StepButtonRowHeight { get => (GridLength)GetValue(StepButtonRowHeightProperty); set => SetValue(StepButtonRowHeightProperty, value); }
    public Thickness ContentPadding { get => (Thickness)GetValue(ContentPaddingProperty); set => SetValue(ContentPaddingProperty, value); }
    /// <summary>
    /// The step shows the background image behind its content.
    /// </summary>
    public bool ShowBackgroundImage { get => (bool)GetValue(ShowBackgroundImageProperty); set => SetValue(ShowBackgroundImageProperty, value); }
    public bool ExpandVertically { get => (bool)GetValue(ExpandVerticallyProperty); set => SetValue(ExpandVerticallyProperty, value); }

    /// <summary>
    /// The step sets its own Allow flags; <see cref="StepByStepView"/> leaves them alone.
    /// </summary>
    public bool ManuallyManageButtons { get; }

    /// <summary>
    /// Set while the step slides in or out.
    /// </summary>
    public bool IsInTransition { get; set; }

    /// <summary>
    /// The step's content may scroll inside its wizard.
    /// </summary>
    public bool IsScrollAllowed { get; }

    public event EventHandler Back;
    public event EventHandler Next;
    public event EventHandler Skip;
    public event EventHandler Finish;

    /// <summary>
    /// Both start true and are overwritten only in the constructor; the AllowBack and AllowNext
    /// coercions read them.
    /// </summary>
    private readonly bool hasBackButton = true;
    private readonly bool hasNextButton = true;

    /// <summary>
    /// Same as passing every default: the wizard manages the buttons, scrolling is allowed, Back
    /// and Next buttons exist, and content is not expanded.
    /// </summary>
    public StepView() : this(false) { }

    /// <param name="manuallyManageButtons">The step sets its own Allow flags.</param>
    /// <param name="isScrollAllowed">The content may scroll.</param>
    /// <param name="left">The step has a Back button.</param>
    /// <param name="right">The step has a Next button.</param>
    /// <param name="showPrevButton">The step has a Back button (as <paramref name="left"/>).</param>
    /// <param name="expandContent">The content fills the height (<see cref="ExpandVertically"/>).</param>
    /// <param name="hasManualProgress">The step moves on by itself (as <paramref name="manuallyManageButtons"/>).</param>
    public StepView(bool manuallyManageButtons = false, bool isScrollAllowed = true, bool left = true, bool right = true,
        bool showPrevButton = true, bool expandContent = false, bool hasManualProgress = false)
    {
        // Both flags must be true for a Back button to exist. For example, left true with
        // showPrevButton false gives no Back button.
        hasBackButton = left && showPrevButton;
        hasNextButton = right;
        // Either flag alone makes the step manage its own Allow flags.
        ManuallyManageButtons = manuallyManageButtons || hasManualProgress;
        IsScrollAllowed = isScrollAllowed;

        // The template binds to the step's own properties.
        BindingContext = this;
        // Each step gets its own StepPageLayout instance built from this template.
        ControlTemplate = new ControlTemplate(typeof(StepPageLayout));
        // Start must be set before ExpandVertically on the next line. That property's callback
        // fires only when the value moves to true, so with false the step would otherwise keep
        // whatever VerticalOptions it had.
        VerticalOptions = LayoutOptions.Start;
        ExpandVertically = expandContent;

        // The localized strings are assigned once here; they change later only if these properties
        // are reassigned.
        BackButtonText = Text.Common.BackStepButton;
        NextButtonText = Text.Common.NextStepButton;
        SkipButtonText = Text.Common.SkipStepButton;
        FinishButtonText = Text.Common.FinishButton;

        // The accent colour goes to all four buttons only when the application resource exists and
        // holds a Color. Otherwise the colour properties keep their default null.
        if (Application.Current?.Resources.TryGetValue("colorAccent", out var accent) == true && accent is Color color)
        {
            BackButtonColor = color;
            NextButtonColor = color;
            SkipButtonColor = color;
            FinishButtonColor = color;
        }
        // Likewise, the four buttons share the "defaultRoundButton" style only when that key holds
        // a Style.
        if (Application.Current?.Resources.TryGetValue("defaultRoundButton", out var roundButton) == true && roundButton is Style style)
        {
            BackButtonStyle = style;
            NextButtonStyle = style;
            SkipButtonStyle = style;
            FinishButtonStyle = style;
        }
    }

    /// <summary>
    /// Empty hook; a derived step overrides it, or CleanUpOnDisappearing below, to add its own
    /// work.
    /// </summary>
    public virtual void InitializeOnAppearing()
    {
    }

    public virtual void CleanUpOnDisappearing()
    {
    }

    /// <summary>
    /// Releases what the step holds once its wizard is closed; steps holding resources override it.
    /// </summary>
    public virtual void CleanUp()
    {
    }

    /// <summary>
    /// Shows the busy indicator in place of the buttons and disables input; the returned task is complete.
    /// </summary>
    public Task StartActivity()
    {
        // Both assignments are synchronous. The caller can await the returned task without any
        // real wait, and the busy flag is set before input is disabled.
        IsActivityRunning = true;
        ChangeEnabledState(false);
        return Task.CompletedTask;
    }

    public Task StopActivity()
    {
        // Mirrors StartActivity. Calling it without an earlier StartActivity simply leaves the
        // step idle with input enabled.
        IsActivityRunning = false;
        ChangeEnabledState(true);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Only this flag changes and the Allow flags are left as they are, so disabled input and
    /// allowed buttons are separate states.
    /// </summary>
    public void ChangeEnabledState(bool isEnabled)
    {
        IsInputEnabled = isEnabled;
    }

    /// <summary>
    /// Scrolls the scroll view that holds the step by (<paramref name="dx"/>, <paramref name="dy"/>);
    /// nothing when the step does not scroll.
    /// </summary>
    public async Task ScrollDeltaAsync(bool animated, double dx, double dy)
    {
        // The search starts at the parent, not at the step itself, and climbs until it reaches the
        // nearest ScrollView ancestor or runs out of parents.
        Element element = Parent;
        while (element != null && element is not ScrollView)
        {
            element = element.Parent;
        }
        if (element is ScrollView scrollView)
        {
            // The offsets are relative. With ScrollY at 100 and dy at 50, the view scrolls to 150;
            // dx is added to ScrollX the same way.
            await scrollView.ScrollToAsync(scrollView.ScrollX + dx, scrollView.ScrollY + dy, animated);
        }
    }

    /// <summary>
    /// Moves on as if Next was pressed (for steps that finish by themselves).
    /// </summary>
    public void InvokeNext() => Next?.Invoke(this, EventArgs.Empty);

    /// <summary>
    /// Each handler re-raises its event with the step as sender and the original event args, so
    /// listeners learn which step asked to move.
    /// </summary>
    public void OnBackButtonClick(object sender, EventArgs e) => Back?.Invoke(this, e);
    public void OnNextButtonClick(object sender, EventArgs e) => Next?.Invoke(this, e);
    public void OnSkipButtonClick(object sender, EventArgs e) => Skip?.Invoke(this, e);
    public void OnFinishButtonClick(object sender, EventArgs e) => Finish?.Invoke(this, e);
}
