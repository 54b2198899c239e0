/*
 * Lays out tab-like buttons in one row or column and turns their clicks into a Command event
 * carrying the clicked button's command parameter as a string. Add registers each child once in
 * the subscribed list and hooks its Clicked event. OnParentSet runs Add again for children already
 * present. With AutoHandleSelectionEffect, SwitchTo deselects every other button and marks the
 * chosen one. With AutoScroll, it also scrolls an enclosing ScrollView to the chosen button. A
 * child whose parameter matches StartButtonCommandParameter is switched to about a second after
 * the bar is parented.
 */
using Microsoft.Maui;

using DalveTra.MeteoStation.Mobile.Events;
using DalveTra.MeteoStation.Mobile.Extensions;

namespace DalveTra.MeteoStation.Mobile.UI;

public class ButtonBar : ProportionalExpanderLayout
{
    /// <summary>
    /// Last child seen by Add whose command parameter string equals StartButtonCommandParameter;
    /// later matches overwrite earlier ones.
    /// </summary>
    View? startButton;

    const StackOrientation defaultOrientation = StackOrientation.Horizontal;

    const LayoutAlignment defaultAlignment = LayoutAlignment.Center;

    public bool AutoScroll { get; set; }

    public bool AutoHandleSelectionEffect { get; set; }

    public string StartButtonCommandParameter { get; set; } = null!;

    public event CommandEventHandler? Command;

    public event EventHandler<ElementEventArgs>? ChildButtonAdded;

    /// <summary>
    /// True when the bar sits directly in a ScrollView, or in a TabBarHolder that is itself in a
    /// ScrollView.
    /// </summary>
    public bool IsScrollAllowed => Parent is ScrollView || Parent is TabBarHolder tabBarHolder && tabBarHolder.Parent is ScrollView;

    /// <summary>
    /// First child whose IsSelected is true, or null when none is selected or no child is an
    /// ISelectableTabButton.
    /// </summary>
    public IView? SelectedButton => this.FirstOrDefault(x => (x as ISelectableTabButton)?.IsSelected ?? false);

    double width;

    double height;

    public ButtonBar() : this(defaultOrientation, defaultAlignment)
    {
    }

    public ButtonBar(StackOrientation orientation) : this(orientation, defaultAlignment)
    {
    }

    public ButtonBar(LayoutAlignment alignment) : this(defaultOrientation, alignment)
    {
    }

    /// <summary>
    /// Views whose Clicked event is already hooked, so repeated Add calls for the same view never
    /// attach a second handler.
    /// </summary>
    List<View> subscribed = [];

    public ButtonBar(StackOrientation orientation, LayoutAlignment alignment) : base(orientation)
    {
        this.AutoScroll = true;
        this.AutoHandleSelectionEffect = true;

        ColumnSpacing = 1;
        RowSpacing = 1;

        if (this.Orientation == StackOrientation.Horizontal)
        {
            HorizontalOptions = new LayoutOptions(alignment, false);
        }
        else
        {
            VerticalOptions = new LayoutOptions(alignment, false);
        }
    }

    /// <summary>
    /// Safe to call again for an existing child: it is not inserted twice and ChildButtonAdded
    /// fires only on real insertion. Selection reset, start-button matching and the one-time
    /// subscription still run.
    /// </summary>
    public new void Add(IView button)
    {
        var anythingAddded = false;
        if (!this.Contains(button))
        {
            base.Add(button);
            anythingAddded = true;
        }

        // Every added selectable button starts deselected; the start button or a click selects one
        // later.
        if (this.AutoHandleSelectionEffect)
        {
            if (button is ISelectableTabButton)
            {
                (button as ISelectableTabButton).IsSelected = false;
            }
        }

        if (!subscribed.Contains<IView>(button))
        {
            // Clicked is hooked only for ISelectableTabButton and Button; other views are recorded
            // but never raise Command.
            subscribed.Add(button as View);
            if (button is ISelectableTabButton)
            {
                (button as ISelectableTabButton).Clicked += Button_Clicked;
            }
            else if (button is Button)
            {
                (button as Button).Clicked += Button_Clicked;
            }
        }

        if (Convert.ToString(GetCommandParameter(button)) == StartButtonCommandParameter)
        {
            startButton = button as View;
        }

        if (anythingAddded)
        {
            ChildButtonAdded?.Invoke(this, new ElementEventArgs(button as View));
        }
    }

    protected override void OnParentSet()
    {
        base.OnParentSet();

        // Nothing is re-registered when the bar is removed from its parent.
        if (Parent is null) return;

        // Children added before a parent existed, such as XAML content, go through Add here, so
        // they are subscribed and deselected.
        foreach (var button in this)
        {
            Add(button);
        }

        ETask.Run(async () =>
        {
            if (this.startButton is not null)
            {
                // This hack works around the issue that initial sizes of buttons are more or less random and we must simulate the switch approx after the layout has been calculated
                await Task.Delay(1000);
                MainThread.BeginInvokeOnMainThread(() => SwitchTo(startButton));
            }
        });
    }

    /// <summary>
    /// Public handler for a parent's size change. When scrolling is allowed, it makes the bar at
    /// least as wide, or tall for a vertical bar, as the sender, so it fills the visible area.
    /// </summary>
    public void OnParentSizeChanged(object sender, EventArgs e)
    {
        if (this.IsScrollAllowed && sender is VisualElement)
        {
            if (Orientation == StackOrientation.Horizontal)
            {
                this.MinimumWidthRequest = (sender as VisualElement).Width;
            }
            else
            {
                this.MinimumHeightRequest = (sender as VisualElement).Height;
            }
        }
    }

    protected override void OnSizeAllocated(double width, double height)
    {
        base.OnSizeAllocated(width, height);

        if (this.width != width || this.height != height)
        {
            this.width = width;
            this.height = height;
            
        }
    }

    /// <summary>
    /// Selectable buttons show selection through IsSelected; other views fade out, which
    /// ResetButtons undoes by fading in views whose background alpha is below 1.
    /// </summary>
    void SetButton(View button)
    {
        if (button is ISelectableTabButton)
        {
            (button as ISelectableTabButton).IsSelected = true;
        }
        else
        {
            button.FadeOut(true, 16, 100);
        }
    }

    /// <summary>
    /// Deselects or fades back every child except the one passed in. A FormattedTabButton whose
    /// inner Button is that view is also skipped, so a click on the inner button keeps its wrapper
    /// marked.
    /// </summary>
    void ResetButtons(View? except = null)
    {
        foreach (var button in this)
        {
            if (except is not null)
            {
                if (button == except)
                {
                    continue;
                }

                if ((button as FormattedTabButton)?.Button == (except))
                {
                    continue;
                }
            }

            if (button is ISelectableTabButton)
            {
                (button as ISelectableTabButton).IsSelected = false;
            }
            else if (button is View && (button as View).BackgroundColor?.Alpha < 1)
            {
                (button as View).FadeIn(true, 16, 100, false, null, 1.0);
            }
        }
    }

    void Button_Clicked(object? sender, EventArgs e)
    {
        if (sender is View button)
        {
            // SwitchTo marks nothing when automatic handling is off, so the clicked selectable
            // button is marked here. Other buttons are left as they are.
            if (!this.AutoHandleSelectionEffect && button is ISelectableTabButton)
            {
                (button as ISelectableTabButton).IsSelected = true;
            }

            // Command is raised before the visual switch; an unrecognised view gives
            // Convert.ToString of null as its parameter.
            this.Command?.Invoke(this, new CommandEventArgs(Convert.ToString(GetCommandParameter(button))));

            SwitchTo(button);
        }
    }

    /// <summary>
    /// Checks ISelectableTabButton before Button; any other view yields null.
    /// </summary>
    public static object? GetCommandParameter(IView view)
    {
        if (view is ISelectableTabButton)
        {
            return (view as ISelectableTabButton).CommandParameter;
        }
        else if (view is Button)
        {
            return (view as Button).CommandParameter;
        }
        return null;
    }

    /// <summary>
    /// Resetting runs before marking, so the chosen button ends up marked even if it was already
    /// selected; the scroll task is not awaited.
    /// </summary>
    public void SwitchTo(View button)
    {
        if (this.AutoHandleSelectionEffect)
        {
            ResetButtons(button);
        }

        if (this.AutoHandleSelectionEffect)
        {
            SetButton(button);
        }

        if (AutoScroll)
        {
            ScrollTo(button);
        }
    }

    /// <summary>
    /// Matches on the string form of each child's parameter and takes the first hit; an unknown
    /// parameter changes nothing.
    /// </summary>
    public void SwitchTo(string commandParameter)
    {
        View? item = null;

        foreach (var child in this)
        {
            if (Convert.ToString(GetCommandParameter(child)) == commandParameter)
            {
                item = child as View;
                break;
            }
        }

        if (item is not null)
        {
            SwitchTo(item);
        }
    }

    /// <summary>
    /// Only a ScrollView that is the bar's direct parent is used; otherwise it finishes at once
    /// without scrolling.
    /// </summary>
    public Task ScrollToAsync(Element element, ScrollToPosition position, bool animated)
    {
        var scroll = this.Parent as ScrollView;
        if (scroll is null) return Task.CompletedTask;

        return scroll.ScrollToAsync(element, position, animated);
    }

    public Task ScrollTo(VisualElement element)
    {
        // Searches the element's ancestors for a ScrollView instead, so a TabBarHolder between the
        // bar and the ScrollView still works.
        var scroll = element.GetParent<ScrollView>();
        if (scroll is null) return Task.CompletedTask;

        return scroll.ScrollTo(this, StackOrientation.Horizontal, element);
    }
}
