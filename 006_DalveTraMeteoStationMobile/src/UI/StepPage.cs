/*
 * A base page for step-by-step screens, built from bindable properties for Back, Next, Skip and
 * Finish buttons, a secret button, a busy state, a message line and a slide-to-confirm exit
 * prompt. The constructor makes the page its own binding context and applies a StepPageLayout
 * control template, so template bindings resolve against these properties. Each Invoke method runs
 * the button's bound command if one is set and otherwise raises the matching event. The private
 * shouldExit flag is shared by the prompt's cancel command, its confirm command and the
 * back-button override. Together they turn a hardware back press into a prompt, then a confirmed
 * exit.
 */
using DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Mobile.Extensions;
using System;
using System.Threading.Tasks;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace DalveTra.MeteoStation.Mobile.UI
{
    using Common = DalveTra.MeteoStation.Localization.Text.Common;
    public class StepPage : BaseContentPage
    {
        #region Statics

        /// <summary>
        /// Both values are read from Application.Current.Resources once, when the type is first
        /// initialized, and are then shared by every StepPage. The resources must already hold
        /// these keys at that point, or type initialization fails. A later change to those
        /// resources is not picked up.
        /// </summary>
        private static readonly Color colorAccent = (Color)Application.Current.Resources["colorAccent"];
        private static readonly Style defaultRoundButtonStyle = (Style)Application.Current.Resources["defaultRoundButton"];

        #endregion Statics

        #region Dependency Properties

        #region Back Button
        /// <summary>
        /// Each Allow flag defaults to false, so a page has to set it to true for its button.
        /// </summary>
        public static readonly BindableProperty AllowBackProperty = BindableProperty.Create(
            nameof(AllowBack),
            typeof(bool),
            typeof(StepPage),
            false);
        /// <summary>
        /// The Text, Color and Style properties have no default here; the constructor assigns
        /// localized text, the accent color and the round-button style.
        /// </summary>
        public static readonly BindableProperty BackButtonTextProperty = BindableProperty.Create(
            nameof(BackButtonText),
            typeof(string),
            typeof(StepPage));
        /// <summary>
        /// A Command property left null makes the matching Invoke method raise its event instead of
        /// running a command.
        /// </summary>
        public static readonly BindableProperty BackButtonCommandProperty = BindableProperty.Create(
            nameof(BackButtonCommand),
            typeof(Command),
            typeof(StepPage));
        public static readonly BindableProperty BackButtonColorProperty = BindableProperty.Create(
            nameof(BackButtonColor),
            typeof(Color),
            typeof(StepPage));
        public static readonly BindableProperty BackButtonStyleProperty = BindableProperty.Create(
            nameof(BackButtonStyle),
            typeof(Style),
            typeof(StepPage));
        #endregion Back Button

        #region Next Button
        public static readonly BindableProperty AllowNextProperty = BindableProperty.Create(
            nameof(AllowNext),
            typeof(bool),
            typeof(StepPage),
            false);
        public static readonly BindableProperty NextButtonTextProperty = BindableProperty.Create(
            nameof(NextButtonText),
            typeof(string),
            typeof(StepPage));
        public static readonly BindableProperty NextButtonCommandProperty = BindableProperty.Create(
            nameof(NextButtonCommand),
            typeof(Command),
            typeof(StepPage));
        public static readonly BindableProperty NextButtonColorProperty = BindableProperty.Create(
            nameof(NextButtonColor),
            typeof(Color),
            typeof(StepPage));
        public static readonly BindableProperty NextButtonStyleProperty = BindableProperty.Create(
            nameof(NextButtonStyle),
            typeof(Style),
            typeof(StepPage));
        #endregion Next Button

        #region Skip Button
        public static readonly BindableProperty AllowSkipProperty = BindableProperty.Create(
            nameof(AllowSkip),
            typeof(bool),
            typeof(StepPage),
            false);
        public static readonly BindableProperty SkipButtonTextProperty = BindableProperty.Create(
            nameof(SkipButtonText),
            typeof(string),
            typeof(StepPage));
        public static readonly BindableProperty SkipButtonCommandProperty = BindableProperty.Create(
            nameof(SkipButtonCommand),
            typeof(Command),
            typeof(StepPage));
        public static readonly BindableProperty SkipButtonColorProperty = BindableProperty.Create(
            nameof(SkipButtonColor),
            typeof(Color),
            typeof(StepPage));
        public static readonly BindableProperty SkipButtonStyleProperty = BindableProperty.Create(
            nameof(SkipButtonStyle),
            typeof(Style),
            typeof(StepPage));
        #endregion Skip Button

        #region Finish Button
        public static readonly BindableProperty AllowFinishProperty = BindableProperty.Create(
            nameof(AllowFinish),
            typeof(bool),
            typeof(StepPage),
            false);
        public static readonly BindableProperty FinishButtonTextProperty = BindableProperty.Create(
            nameof(FinishButtonText),
            typeof(string),
            typeof(StepPage));
        public static readonly BindableProperty FinishButtonCommandProperty = BindableProperty.Create(
            nameof(FinishButtonCommand),
            typeof(Command),
            typeof(StepPage));
        public static readonly BindableProperty FinishButtonColorProperty = BindableProperty.Create(
            nameof(FinishButtonColor),
            typeof(Color),
            typeof(StepPage));
        public static readonly BindableProperty FinishButtonStyleProperty = BindableProperty.Create(
            nameof(FinishButtonStyle),
            typeof(Style),
            typeof(StepPage));
        #endregion Finish Button

        #region Secret Button

        /// <summary>
        /// The secret button has only text and style. It has no Allow flag, command or color, and
        /// InvokeSecret only raises the Secret event.
        /// </summary>
        public static readonly BindableProperty SecretButtonTextProperty = BindableProperty.Create(
            nameof(SecretButtonText),
            typeof(string),
            typeof(StepPage));
        public static readonly BindableProperty SecretButtonStyleProperty = BindableProperty.Create(
            nameof(SecretButtonStyle),
            typeof(Style),
            typeof(StepPage));

        #endregion Secret Button

        /// <summary>
        /// With the default of true, OnSizeAllocated sets ShowTitleBar from the page's aspect
        /// ratio; set it to false to control ShowTitleBar by hand.
        /// </summary>
        public static readonly BindableProperty AutoHideTitleBarProperty = BindableProperty.Create(
            nameof(AutoHideTitleBar),
            typeof(bool),
            typeof(StepPage),
            true);
        /// <summary>
        /// ChangeActivityState keeps this flag the opposite of IsInputEnabled; setting either
        /// directly skips that pairing.
        /// </summary>
        public static readonly BindableProperty IsActivityRunningProperty = BindableProperty.Create(
            nameof(IsActivityRunning),
            typeof(bool),
            typeof(StepPage),
            false);
        public static readonly BindableProperty IsInputEnabledProperty = BindableProperty.Create(
            nameof(IsInputEnabled),
            typeof(bool),
            typeof(StepPage),
            true);
        public static readonly BindableProperty IsMessageErrorProperty = BindableProperty.Create(
            nameof(IsMessageError),
            typeof(bool),
            typeof(StepPage),
            true);
        public static readonly BindableProperty IsScrollAllowedProperty = BindableProperty.Create(
            nameof(IsScrollAllowed),
            typeof(bool),
            typeof(StepPage),
            true);
        public static readonly BindableProperty ShowBackgroundImageProperty = BindableProperty.Create(
            nameof(ShowBackgroundImage),
            typeof(bool),
            typeof(StepPage),
            false);
        public static readonly BindableProperty ShowTitleBarProperty = BindableProperty.Create(
            nameof(ShowTitleBar),
            typeof(bool),
            typeof(StepPage),
            true);
        /// <summary>
        /// Defaults to an absolute height of 48; the constructor writes this default again as a
        /// local value.
        /// </summary>
        public static readonly BindableProperty StepButtonRowHeightProperty = BindableProperty.Create(
            nameof(StepButtonRowHeight),
            typeof(GridLength),
            typeof(StepPage),
            new GridLength(48));
        /// <summary>
        /// The default is an empty string rather than null, so bindings see text from the start.
        /// </summary>
        public static readonly BindableProperty MessageProperty = BindableProperty.Create(
            nameof(Message),
            typeof(string),
            typeof(StepPage),
            string.Empty);
        /// <summary>
        /// StepPage declares Margin, HorizontalOptions and VerticalOptions itself, with defaults of
        /// 20 on every side, CenterAndExpand and StartAndExpand.
        /// </summary>
        public static readonly BindableProperty MarginProperty = BindableProperty.Create(
            nameof(Margin),
            typeof(Thickness),
            typeof(StepPage),
            new Thickness(20));
        public static readonly BindableProperty HorizontalOptionsProperty = BindableProperty.Create(
            nameof(HorizontalOptions),
            typeof(LayoutOptions),
            typeof(StepPage),
            LayoutOptions.CenterAndExpand);
        public static readonly BindableProperty VerticalOptionsProperty = BindableProperty.Create(
            nameof(VerticalOptions),
            typeof(LayoutOptions),
            typeof(StepPage),
            LayoutOptions.StartAndExpand);
        /// <summary>
        /// PromptCancelCommand is set once in the constructor. PromptConfirmCommand is replaced
        /// with a new command each time a back press opens the prompt.
        /// </summary>
        public static readonly BindableProperty PromptCancelCommandProperty = BindableProperty.Create(
            nameof(PromptCancelCommand),
            typeof(Command),
            typeof(StepPage));
        public static readonly BindableProperty PromptConfirmCommandProperty = BindableProperty.Create(
            nameof(PromptConfirmCommand),
            typeof(Command),
            typeof(StepPage));
        public static readonly BindableProperty PromptVisibleProperty = BindableProperty.Create(
            nameof(PromptVisible),
            typeof(bool),
            typeof(StepPage),
            false);
        /// <summary>
        /// Defaults to false, so back presses go straight to the base handling unless a page turns
        /// this on.
        /// </summary>
        public static readonly BindableProperty PromptOnExitProperty = BindableProperty.Create(
            nameof(PromptOnExit),
            typeof(bool),
            typeof(StepPage),
            false);
        public static readonly BindableProperty PromptSliderTextProperty = BindableProperty.Create(
            nameof(PromptSliderText),
            typeof(string),
            typeof(StepPage));
        public static readonly BindableProperty PromptTextProperty = BindableProperty.Create(
            nameof(PromptText),
            typeof(string),
            typeof(StepPage));
        /// <summary>
        /// No default is declared here; the constructor copies the slider button's own default
        /// confirmation duration.
        /// </summary>
        public static readonly BindableProperty PromptDurationProperty = BindableProperty.Create(
            nameof(PromptDuration),
            typeof(TimeSpan),
            typeof(StepPage));

        #endregion Dependency Properties

        #region Fields

        /// <summary>
        /// These hold the last size handled with AutoHideTitleBar on. They start at 0, so the first
        /// allocation with a non-zero size always counts as a change.
        /// </summary>
        private double width, height;
        /// <summary>
        /// The confirm command sets this to true before it resends the back press, so the next
        /// OnBackButtonPressed call skips the prompt; the cancel command resets it to false.
        /// </summary>
        private bool shouldExit;

        #endregion Fields

        #region Events

        /// <summary>
        /// Back, Next, Skip and Finish are raised only when the matching command property is null;
        /// Secret is raised on every InvokeSecret call.
        /// </summary>
        public event EventHandler Secret;
        public event EventHandler Back;
        public event EventHandler Next;
        public event EventHandler Skip;
        public event EventHandler Finish;

        #endregion Events

        #region Properties

        public Command PromptCancelCommand
        {
            get => (Command)GetValue(PromptCancelCommandProperty);
            set => SetValue(PromptCancelCommandProperty, value);
        }
        public Command PromptConfirmCommand
        {
            get => (Command)GetValue(PromptConfirmCommandProperty);
            set => SetValue(PromptConfirmCommandProperty, value);
        }
        public bool PromptVisible
        {
            get => (bool)GetValue(PromptVisibleProperty);
            set => SetValue(PromptVisibleProperty, value);
        }
        public bool PromptOnExit
        {
            get => (bool)GetValue(PromptOnExitProperty);
            set => SetValue(PromptOnExitProperty, value);
        }
        public string PromptSliderText
        {
            get => (string)GetValue(PromptSliderTextProperty);
            set => SetValue(PromptSliderTextProperty, value);
        }
        public string PromptText
        {
            get => (string)GetValue(PromptTextProperty);
            set => SetValue(PromptTextProperty, value);
        }
        public TimeSpan PromptDuration
        {
            get => (TimeSpan)GetValue(PromptDurationProperty);
            set => SetValue(PromptDurationProperty, value);
        }

        public bool AllowBack
        {
            get => (bool)GetValue(AllowBackProperty);
            set => SetValue(AllowBackProperty, value);
        }
        public string BackButtonText
        {
            get => (string)GetValue(BackButtonTextProperty);
            set => SetValue(BackButtonTextProperty, value);
        }
        public Command BackButtonCommand
        {
            get => (Command)GetValue(BackButtonCommandProperty);
            set => SetValue(BackButtonCommandProperty, value);
        }
        public Color BackButtonColor
        {
            get => (Color)GetValue(BackButtonColorProperty);
            set => SetValue(BackButtonColorProperty, value);
        }
        public Style BackButtonStyle
        {
            get => (Style)GetValue(BackButtonStyleProperty);
            set => SetValue(BackButtonStyleProperty, value);
        }

        public bool AllowNext
        {
            get => (bool)GetValue(AllowNextProperty);
            set => SetValue(AllowNextProperty, value);
        }
        public string NextButtonText
        {
            get => (string)GetValue(NextButtonTextProperty);
            set => SetValue(NextButtonTextProperty, value);
        }
        public Command NextButtonCommand
        {
            get => (Command)GetValue(NextButtonCommandProperty);
            set => SetValue(NextButtonCommandProperty, value);
        }
        public Color NextButtonColor
        {
            get => (Color)GetValue(NextButtonColorProperty);
            set => SetValue(NextButtonColorProperty, value);
        }
        public Style NextButtonStyle
        {
            get => (Style)GetValue(NextButtonStyleProperty);
            set => SetValue(NextButtonStyleProperty, value);
        }

        public bool AllowSkip
        {
            get => (bool)GetValue(AllowSkipProperty);
            set => SetValue(AllowSkipProperty, value);
        }
        public string SkipButtonText
        {
            get => (string)GetValue(SkipButtonTextProperty);
            set => SetValue(SkipButtonTextProperty, value);
        }
        public Command SkipButtonCommand
        {
            get => (Command)GetValue(SkipButtonCommandProperty);
            set => SetValue(SkipButtonCommandProperty, value);
        }
        public Color SkipButtonColor
        {
            get => (Color)GetValue(SkipButtonColorProperty);
            set => SetValue(SkipButtonColorProperty, value);
        }
        public Style SkipButtonStyle
        {
            get => (Style)GetValue(SkipButtonStyleProperty);
            set => SetValue(SkipButtonStyleProperty, value);
        }

        public bool AllowFinish
        {
            get => (bool)GetValue(AllowFinishProperty);
            set => SetValue(AllowFinishProperty, value);
        }
        public string FinishButtonText
        {
            get => (string)GetValue(FinishButtonTextProperty);
            set => SetValue(FinishButtonTextProperty, value);
        }
        public Command FinishButtonCommand
        {
            get => (Command)GetValue(FinishButtonCommandProperty);
            set => SetValue(FinishButtonCommandProperty, value);
        }
        public Color FinishButtonColor
        {
            get => (Color)GetValue(FinishButtonColorProperty);
            set => SetValue(FinishButtonColorProperty, value);
        }
        public Style FinishButtonStyle
        {
            get => (Style)GetValue(FinishButtonStyleProperty);
            set => SetValue(FinishButtonStyleProperty, value);
        }

        public string SecretButtonText
        {
            get => (string)GetValue(SecretButtonTextProperty);
            set => SetValue(SecretButtonTextProperty, value);
        }
        public Style SecretButtonStyle
        {
            get => (Style)GetValue(SecretButtonStyleProperty);
            set => SetValue(SecretButtonStyleProperty, value);
        }

        public bool AutoHideTitleBar
        {
            get => (bool)GetValue(AutoHideTitleBarProperty);
            set => SetValue(AutoHideTitleBarProperty, value);
        }
        public bool IsActivityRunning
        {
            get => (bool)GetValue(IsActivityRunningProperty);
            set => SetValue(IsActivityRunningProperty, value);
        }
        public bool IsInputEnabled
        {
            get => (bool)GetValue(IsInputEnabledProperty);
            set => SetValue(IsInputEnabledProperty, value);
        }
        public bool IsMessageError
        {
            get => (bool)GetValue(IsMessageErrorProperty);
            set => SetValue(IsMessageErrorProperty, value);
        }
        public bool IsScrollAllowed
        {
            get => (bool)GetValue(IsScrollAllowedProperty);
            set => SetValue(IsScrollAllowedProperty, value);
        }
        public string Message
        {
            get => (string)GetValue(MessageProperty);
            set => SetValue(MessageProperty, value);
        }
        public bool ShowBackgroundImage
        {
            get => (bool)GetValue(ShowBackgroundImageProperty);
            set => SetValue(ShowBackgroundImageProperty, value);
        }
        public bool ShowTitleBar
        {
            get => (bool)GetValue(ShowTitleBarProperty);
            set => SetValue(ShowTitleBarProperty, value);
        }
        public GridLength StepButtonRowHeight
        {
            get => (GridLength)GetValue(StepButtonRowHeightProperty);
            set => SetValue(StepButtonRowHeightProperty, value);
        }
        public Thickness Margin 
        {
            get => (Thickness)GetValue(MarginProperty);
            set => SetValue(MarginProperty, value);
        }
        public LayoutOptions HorizontalOptions
        {
            get => (LayoutOptions)GetValue(HorizontalOptionsProperty);
            set => SetValue(HorizontalOptionsProperty, value);
        }
        public LayoutOptions VerticalOptions
        {
            get => (LayoutOptions)GetValue(VerticalOptionsProperty);
            set => SetValue(VerticalOptionsProperty, value);
        }

        #endregion Properties

        /// <summary>
        /// Set only by the constructor and fixed for the page's lifetime.
        /// </summary>
        public bool ManuallyManageButtons { get; }

        /// <summary>
        /// An explicit parameterless constructor is needed where pages are created by reflection,
        /// as in XAML, because a constructor whose parameters are all optional does not count as
        /// parameterless.
        /// </summary>
        public StepPage() : this(false, true) { }
        public StepPage(bool manuallyManageButtons = false, bool isScrollAllowed = true)
        {
            ManuallyManageButtons = manuallyManageButtons;
            IsScrollAllowed = isScrollAllowed;

            // Pointing BindingContext at the page itself makes bindings in the template and
            // content resolve to the properties above, unless they name another source.
            BindingContext = this;
            ControlTemplate = new ControlTemplate(typeof(StepPageLayout));

            VerticalOptions = (LayoutOptions)VerticalOptionsProperty.DefaultValue;
            StepButtonRowHeight = (GridLength)StepButtonRowHeightProperty.DefaultValue;

            // The localized labels are upper-cased with the current culture's casing rules.
            BackButtonText = Common.BackStepButton.ToUpper();
            NextButtonText = Common.NextStepButton.ToUpper();
            SkipButtonText = Common.SkipStepButton.ToUpper();
            FinishButtonText = Common.FinishButton.ToUpper();

            // Every button gets the same accent color and round style. A derived page can replace
            // them after the base constructor returns.
            BackButtonColor = colorAccent;
            NextButtonColor = colorAccent;
            SkipButtonColor = colorAccent;
            FinishButtonColor = colorAccent;

            BackButtonStyle = defaultRoundButtonStyle;
            NextButtonStyle = defaultRoundButtonStyle;
            SkipButtonStyle = defaultRoundButtonStyle;
            FinishButtonStyle = defaultRoundButtonStyle;

            PromptOnExit = (bool)PromptOnExitProperty.DefaultValue;
            // Cancel leaves the page open: it clears any pending exit and hides the prompt.
            PromptCancelCommand = new Command(() =>
            {
                shouldExit = false;
                PromptVisible = false;
            });
            // The prompt uses the slider button's default confirmation duration unless a page
            // changes PromptDuration.
            PromptDuration = (TimeSpan)SliderButton.ConfirmationDurationProperty.DefaultValue;
            PromptSliderText = Mobile.Resources.AppResources.SlideThenHoldPrompt;
            PromptText = Common.AskAreYouSure;
        }

        /// <summary>
        /// Both hooks are empty here, so an override does not need to call the base version.
        /// </summary>
        public virtual void InitializeOnAppearing()
        {
        }
        public virtual void CleanUpOnDisappearing()
        {
        }

        /// <summary>
        /// Example: StartActivity gives IsActivityRunning true and IsInputEnabled false;
        /// StopActivity reverses both.
        /// </summary>
        public void StartActivity()
        {
            ChangeActivityState(true);
        }
        public void StopActivity()
        {
            ChangeActivityState(false);
        }
        private void ChangeActivityState(bool isRunning)
        {
            IsActivityRunning = isRunning;
            IsInputEnabled = !isRunning;
        }

        public void InvokeSecret()
        {
            Secret?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// A bound command takes priority. When BackButtonCommand is set, the Back event is not
        /// raised, whatever the command does.
        /// </summary>
        public void InvokeBack()
        {
            if (BackButtonCommand != null)
            {
                BackButtonCommand.ExecuteIfCan();
            }
            else
            {
                Back?.Invoke(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Same priority as InvokeBack, but the fallback goes through InvokeNextDirectly.
        /// </summary>
        public void InvokeNext()
        {
            if (NextButtonCommand != null)
            {
                NextButtonCommand.ExecuteIfCan();
            }
            else
            {
                InvokeNextDirectly();
            }
        }
        /// <summary>
        /// Raises Next without looking at NextButtonCommand, so code, including such a command's
        /// handler, can notify Next subscribers.
        /// </summary>
        public void InvokeNextDirectly() => Next?.Invoke(this, EventArgs.Empty);
        /// <summary>
        /// Skip follows the same rule: the command if bound, otherwise the Skip event.
        /// </summary>
        public void InvokeSkip()
        {
            if (SkipButtonCommand != null)
            {
                SkipButtonCommand.ExecuteIfCan();
            }
            else
            {
                Skip?.Invoke(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Finish follows the same rule: the command if bound, otherwise the Finish event.
        /// </summary>
        public void InvokeFinish()
        {
            if (FinishButtonCommand != null)
            {
                FinishButtonCommand.ExecuteIfCan();
            }
            else
            {
                Finish?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The base implementation runs first, then the title bar is adjusted only when the size
        /// really changed. Repeated allocations of the same size leave ShowTitleBar alone, which
        /// keeps any manual change.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            if (AutoHideTitleBar)
            {
                if (this.width != width || this.height != height)
                {
                    this.width = width;
                    this.height = height;

                    // Only a strictly wider-than-tall size hides the bar. Example: 800×400 hides
                    // it, while 400×800 and 500×500 both show it.
                    if (width > height)
                    {
                        ShowTitleBar = false;
                    }
                    else
                    {
                        ShowTitleBar = true;
                    }
                }
            }
        }
        /// <summary>
        /// Returning true consumes the hardware back press. With PromptOnExit on and no confirmed
        /// exit, the first press builds a fresh confirm command and shows the prompt. Further
        /// presses while the prompt is visible are just consumed.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (!shouldExit && PromptOnExit)
            {
                if (!PromptVisible)
                {
                    // On confirmation, the command waits 250 ms, sets shouldExit and asks the
                    // current main page, if any, to process a back press again. If that press
                    // reaches this page, it now falls through to the base handling instead of
                    // prompting.
                    PromptConfirmCommand = new Command(async () =>
                    {
                        await Task.Delay(250);
                        shouldExit = true;
                        MainPage.CurrentMainPage?.SendBackButtonPressed();
                    });
                    PromptVisible = true;
                }
                return true;
            }
            else
            {
                // Reached when PromptOnExit is off or an exit has already been confirmed; the base
                // decides whether the press is consumed.
                return base.OnBackButtonPressed();
            }
        }
    }
}
