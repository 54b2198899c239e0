/*
 * Shows one push button per OutputModel inside the flex container, each bound to its model's name,
 * state text and colors. Setting ItemsSource either builds the buttons, when flex has none yet, or
 * rebinds the existing buttons to the new models with matching Keys. A click or TurnAll writes the
 * requested state into the model's PendingState, recomputes IsPending over all items, raises
 * StateRequested, and starts or stops a repeating opacity pulse on that button. Click handlers
 * follow buttons as they are added to and removed from flex.
 */
using System.Collections;
using DalveTra.MeteoStation.Mobile.Models.Remote;
using Animation = Microsoft.Maui.Controls.Animation;

namespace DalveTra.MeteoStation.Mobile.UI.Remote;

public partial class ControlPanel
{
    /// <summary>
    /// One pulse cycle lasts 2000 ms: from key 0 to 0.6 (1200 ms) opacity falls from 0.9 to 0.3,
    /// then from 0.6 to 1 (800 ms) it rises back to 0.9.
    /// </summary>
    private const uint pulseAnimationLength = 2000;
    private const double pulseAnimationOpacityMax = 0.9;
    private const double pulseAnimationOpacityMin = 0.3;
    private const double pulseAnimationKeyStart = 0;
    private const double pulseAnimationKeyTransit = 0.6;
    private const double pulseAnimationKeyEnd = 1;

    public static readonly BindableProperty RowHeightProperty =
        BindableProperty.Create(
            nameof(RowHeight), typeof(GridLength), typeof(ControlPanel), null);

    public static readonly BindableProperty ItemsSourceProperty =
        BindableProperty.Create(
            nameof(ItemsSource), typeof(IEnumerable), typeof(ControlPanel), default(IEnumerable), propertyChanged: OnItemsSourcePropertyChanged);

    public static readonly BindableProperty StatusProperty =
        BindableProperty.Create(
            nameof(Status), typeof(string), typeof(ControlPanel), default(string));

    public static readonly BindableProperty IsPendingProperty =
        BindableProperty.Create(
            nameof(IsPending), typeof(bool), typeof(ControlPanel), null);

    public GridLength RowHeight
    {
        get => (GridLength)GetValue(RowHeightProperty);
        set => SetValue(RowHeightProperty, value);
    }

    public IEnumerable ItemsSource
    {
        get => (IEnumerable)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    /// <summary>
    /// Null when ItemsSource is not an IEnumerable&lt;OutputModel&gt;.
    /// </summary>
    public IEnumerable<OutputModel> Items
        => ItemsSource as IEnumerable<OutputModel>;

    public string Status
    {
        get => (string)GetValue(StatusProperty);
        set => SetValue(StatusProperty, value);
    }

    public bool IsPending
    {
        get => (bool)GetValue(IsPendingProperty);
        set => SetValue(IsPendingProperty, value);
    }

    /// <summary>
    /// False when Items is null or empty, because the null-propagated result is compared with true.
    /// </summary>
    private bool HasItemInPendingState
        => Items?.Any(x => x.IsPending) == true;

    public event EventHandler? StateRequested;

    public event EventHandler? StateLoaded;

    public ControlPanel()
    {
        InitializeComponent();
        Status = Localization.Text.Common.ExecutionPending;
    }

    private static void OnItemsSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var panel = bindable as ControlPanel;
        // Reference comparison, so assigning the same collection instance again does nothing.
        if (oldValue != newValue)
        {
            var newItems = newValue as IEnumerable<OutputModel> ?? Enumerable.Empty<OutputModel>();
            // Once buttons exist, none are created or removed here. Each button is only rebound to
            // the new model whose Key equals its current model's Key. A button with no match keeps
            // its old model, and a new model without a button gets none.
            if (panel.flex.Children.Any())
            {
                foreach (var child in panel.flex.Children)
                {
                    if (child is BindableObject)
                    {
                        var viewModel = newItems.FirstOrDefault(x => x.Key == ((child as BindableObject).BindingContext as OutputModel).Key);
                        if (viewModel != null)
                        {
                            BindChild(child as PushButton, viewModel);
                        }
                    }
                }
            }
            else
            {
                // First population: one button per model, in enumeration order.
                foreach (var viewModel in newItems)
                {
                    var child = PushButton.GenerateStyleWithSubText();
                    BindChild(child, viewModel);
                    panel.flex.Children.Add(child);
                }
            }
          
            // Recomputed because the new models may already carry pending states.
            panel.IsPending = panel.HasItemInPendingState;
        }
    }

    /// <summary>
    /// Subscribing on add means every button placed in flex routes its clicks to Child_Click,
    /// whenever it is added.
    /// </summary>
    private void flex_ChildAdded(object sender, ElementEventArgs e)
    {
        if (e.Element is PushButton button)
        {
            button.Click += Child_Click;
        }
    }

    /// <summary>
    /// Unsubscribes so a removed button no longer requests state changes.
    /// </summary>
    private void flex_ChildRemoved(object sender, ElementEventArgs e)
    {
        if (e.Element is PushButton button)
        {
            button.Click -= Child_Click;
        }
    }

    /// <summary>
    /// Copies only Name, Notes and LabelColor onto the current model with the same Key. Keys absent
    /// from Items are ignored, and states are left untouched.
    /// </summary>
    public void UpdateItemDescriptions(IEnumerable<OutputModel> updatedItems)
    {
        foreach (var updatedItem in updatedItems)
        {
            var viewModel = Items.FirstOrDefault(x => x.Key == updatedItem.Key);
            if (viewModel != null)
            {
                viewModel.Name = updatedItem.Name;
                viewModel.Notes = updatedItem.Notes;
                viewModel.LabelColor = updatedItem.LabelColor;
            }
        }
    }

    private void Child_Click(object sender, EventArgs e)
    {
        if (sender is PushButton button)
        {
            var viewModel = button.BindingContext as OutputModel;
            if (viewModel != null)
            {
                // The effective state is PendingState if set, otherwise State == true, so a null
                // State counts as off. Example: PendingState null and State true give an effective
                // true, so false is requested.
                var isPending = !(viewModel.PendingState ?? viewModel.State == true);
                ChangeState(button, viewModel, isPending);
            }
        }
    }

    /// <summary>
    /// PendingState and IsPending are updated before StateRequested is raised, so handlers already
    /// see the new pending values.
    /// </summary>
    private void ChangeState(PushButton button, OutputModel viewModel, bool isPending)
    {
        viewModel.PendingState = isPending;
        IsPending = HasItemInPendingState;
        OnStateRequested();
        AssignAnimation(button, viewModel);
    }

    /// <summary>
    /// Only buttons whose effective state differs from requestedState are changed. Each of them
    /// raises its own StateRequested, and none is raised if all already match.
    /// </summary>
    public void TurnAll(bool requestedState)
    {
        foreach (var child in flex.Children)
        {
            if (child is PushButton button)
            {
                var viewModel = button.BindingContext as OutputModel;
                if (viewModel != null && (viewModel.PendingState ?? viewModel.State == true) != requestedState)
                {
                    ChangeState(button, viewModel, requestedState);
                }
            }
        }
    }

    protected virtual void OnStateRequested()
    {
        StateRequested?.Invoke(this, EventArgs.Empty);
    }

    protected virtual void OnStateLoaded()
    {
        StateLoaded?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// The animation is named by the model's Key, so a pulse that is already running is not
    /// restarted. A non-null PendingState keeps it repeating indefinitely. Once PendingState is
    /// null, the pulse is aborted and PendingOpacity is reset to 0 to hide it.
    /// </summary>
    private static void AssignAnimation(PushButton button, OutputModel viewModel)
    {
        if (viewModel.PendingState != null)
        {
            if (!button.AnimationIsRunning(viewModel.Key))
            {
                button.Animate(viewModel.Key, new Animation
                {
                    { pulseAnimationKeyStart, pulseAnimationKeyTransit, new Animation(v => button.PendingOpacity = v, pulseAnimationOpacityMax, pulseAnimationOpacityMin, Easing.CubicOut) },
                    { pulseAnimationKeyTransit, pulseAnimationKeyEnd, new Animation(v => button.PendingOpacity = v, pulseAnimationOpacityMin, pulseAnimationOpacityMax, Easing.CubicOut) },
                }, length: pulseAnimationLength, repeat: () => true);
            }
        }
        else
        {
            button.AbortAnimation(viewModel.Key);
            button.PendingOpacity = 0;
        }
    }

    /// <summary>
    /// Bindings are created only while the button has no BindingContext. Later rebinds just swap
    /// the context and reuse the same bindings. The final AssignAnimation call brings the pulse in
    /// line with the new model's PendingState.
    /// </summary>
    private static void BindChild(PushButton child, OutputModel viewModel)
    {
        if (child.BindingContext == null)
        {
            child.SetBinding(PushButton.TextProperty, new Binding(nameof(OutputModel.Name)));
            child.SetBinding(PushButton.SubTextProperty, new Binding(nameof(OutputModel.SummaryStateText)));
            child.SetBinding(PushButton.ColorProperty, new Binding(nameof(OutputModel.StateColor)));
            child.SetBinding(PushButton.LabelColorProperty, new Binding(nameof(OutputModel.LabelColor)));
            child.SetBinding(PushButton.SecondaryColorProperty, new Binding(nameof(OutputModel.PendingColor)));
        }
        child.BindingContext = viewModel;
        AssignAnimation(child, viewModel);
    }
}
