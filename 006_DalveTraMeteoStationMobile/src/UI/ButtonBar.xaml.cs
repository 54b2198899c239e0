/*
 * A scrollable stack of buttons that works like a tab strip. Add attaches the shared click handler
 * and, when AutoHandleSelectionEffect is on, resets the button to its unselected look. A click
 * marks tab buttons selected and raises Command with the button's command parameter as a string.
 * SwitchTo then resets every child, highlights the clicked one and scrolls to it when AutoScroll
 * is set. When the bar gets a parent, every child is registered again, and the button whose
 * parameter matches StartButtonCommandParameter is selected after one second on the main thread.
 */
using DalveTra.MeteoStation.Mobile.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using DalveTra.MeteoStation.Mobile.Extensions;

namespace DalveTra.MeteoStation.Mobile.UI
{
    public class ButtonBar : ScrollableStackLayout
    {
        /// <summary>
        /// Set by Add; if several buttons match StartButtonCommandParameter, the last one
        /// registered wins.
        /// </summary>
        private View startButton;

        public event CommandEventHandler Command;
        public event EventHandler<ElementEventArgs> ChildButtonAdded;

        public bool AutoScroll { get; set; }

        public bool AutoHandleSelectionEffect { get; set; }

        public string StartButtonCommandParameter { get; set; }

        /// <summary>
        /// Only FormattedTabButton and TabButton can count as selected; any other view gives false,
        /// so a plain Button never counts.
        /// </summary>
        public View SelectedButton => Children.FirstOrDefault(x =>
        {
            if(x is FormattedTabButton == true)
            {
                return (x as FormattedTabButton).IsSelected;
            }
            else
            {
                return (x as TabButton)?.IsSelected ?? false;
            }
        });

        public new IList<View> Children => base.Children;

        protected IList<View> BaseChildren => base.BaseChildren;

        private const StackOrientation defaultOrientation = StackOrientation.Horizontal;

        private const LayoutAlignment defaultAlignment = LayoutAlignment.Center;


        /// <summary>
        /// Read once from the BackgroundColor setter of the "defaultButton" style in the
        /// application resources. The indexer or First throws if that resource or setter is absent.
        /// </summary>
        protected static readonly Color defaultBackgroundColor = (Color)((Style)Application.Current.Resources["defaultButton"]).Setters
            .Where(x => x.Property == BackgroundColorProperty).First().Value;

        public ButtonBar() : this(true, defaultOrientation, defaultAlignment)
        {
        }

        public ButtonBar(bool isScrollAllowed) : this(isScrollAllowed, defaultOrientation, defaultAlignment) { }

        public ButtonBar(StackOrientation orientation) : this(true, orientation, defaultAlignment) { }

        public ButtonBar(LayoutAlignment alignment) : this(true, defaultOrientation, alignment) { }

        /// <summary>
        /// The alignment, with expansion on, is applied only to the axis the buttons are stacked
        /// along.
        /// </summary>
        public ButtonBar(bool isScrollAllowed, StackOrientation orientation, LayoutAlignment alignment) : base(isScrollAllowed)
        {
            AutoScroll = true;
            AutoHandleSelectionEffect = true;
            Spacing = 1;
            Orientation = orientation;
            if (orientation == StackOrientation.Horizontal)
            {
                HorizontalOptions = new LayoutOptions(alignment, true);
            }
            else
            {
                VerticalOptions = new LayoutOptions(alignment, true);
            }               
        }

        /// <summary>
        /// Can be called again for a button that is already a child. Removing the handler before
        /// adding it keeps a single subscription, and ChildButtonAdded fires only for a newly added
        /// child.
        /// </summary>
        public void Add(View button)
        {
            bool added = false;

            if (!Children.Contains(button))
            {
                Children.Add(button);
                added = true;
            }

            if(AutoHandleSelectionEffect)
            {
                if (button is FormattedTabButton)
                {
                    (button as FormattedTabButton).IsSelected = false;
                }
                else if (button is TabButton)
                {
                    (button as TabButton).IsSelected = false;
                }
                else if (button is Button)
                {
                    (button as Button).BackgroundColor = defaultBackgroundColor;
                }
            }

            if (button is FormattedTabButton)
            {
                (button as FormattedTabButton).Clicked -= Button_Clicked;
                (button as FormattedTabButton).Clicked += Button_Clicked;
            }
            else if (button is TabButton)
            {
                (button as TabButton).Clicked -= Button_Clicked;
                (button as TabButton).Clicked += Button_Clicked;
            }
            else if (button is Button)
            {
                (button as Button).Clicked -= Button_Clicked;
                (button as Button).Clicked += Button_Clicked;
            }            

            // Parameters are compared as strings through Convert.ToString, the same way
            // SwitchTo(string) matches them.
            if(Convert.ToString(GetCommandParameter(button)) == StartButtonCommandParameter)
            {
                startButton = button;
            }

            if(added)
            {
                ChildButtonAdded?.Invoke(this, new ElementEventArgs(button));
            }
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            if (Parent == null)
            {
                return;
            }

            // Registers children that were placed in Children directly rather than through Add.
            // Add does not append here because each child is already contained, so the loop does
            // not change the collection it walks.
            foreach(var button in Children)
            {
                Add(button);
            }

            // startButton is checked inside the task, so nothing is selected or scrolled when no
            // child matched the start parameter.
            ETask.Run(async () =>
            {
                if(startButton != null)
                {
                    await Task.Delay(1000);
                    Device.BeginInvokeOnMainThread(() => SwitchTo(startButton));
                }
            });
        }

        /// <summary>
        /// Tab buttons show selection through IsSelected. Any other view is marked through the
        /// FadeOut extension instead.
        /// </summary>
        private void SetButton(View button)
        {
            if (button is FormattedTabButton)
            {
                (button as FormattedTabButton).IsSelected = true;
            }
            else if (button is TabButton)
            {
                (button as TabButton).IsSelected = true;
            }
            else
            {
                button.FadeOut(true, 16, 100, false, null);
            }
        }

        /// <summary>
        /// Non-tab views are faded back in to a target of 1 only when their background alpha is
        /// below 1, as it is after SetButton's fade.
        /// </summary>
        private void ResetButtons()
        {
            foreach (var button in Children)
            {
                if (button is FormattedTabButton)
                {
                    (button as FormattedTabButton).IsSelected = false;
                }
                else if (button is TabButton)
                {
                    (button as TabButton).IsSelected = false;
                }
                else if(button.BackgroundColor.A < 1)
                {
                    button.FadeIn(true, 16, 100, false, null, 1);
                }
            }
        }

        /// <summary>
        /// Command is raised before SwitchTo, so handlers see the clicked tab selected while the
        /// other buttons are not yet reset.
        /// </summary>
        private void Button_Clicked(object sender, EventArgs e)
        {
            if(sender is View button)
            {
                if (button is FormattedTabButton)
                {
                    (button as FormattedTabButton).IsSelected = true;
                }
                else if (button is TabButton)
                {
                    (button as TabButton).IsSelected = true;
                }
                Command?.Invoke(this, new Events.CommandEventArgs(Convert.ToString(GetCommandParameter(button))));
                SwitchTo(button);
            }
        }

        /// <summary>
        /// Returns null for any view that is not one of the three button types.
        /// </summary>
        public static object GetCommandParameter(View view)
        {
            if(view is FormattedTabButton)
            {
                return (view as FormattedTabButton).CommandParameter;
            }
            else if(view is TabButton)
            {
                return (view as TabButton).CommandParameter;
            }
            else if(view is Button)
            {
                return (view as Button).CommandParameter;
            }

            return default;
        }

        /// <summary>
        /// With AutoHandleSelectionEffect on, every child is reset first and then only the target
        /// is highlighted. Scrolling depends only on AutoScroll.
        /// </summary>
        public void SwitchTo(View button)
        {
            if (AutoHandleSelectionEffect)
            {
                ResetButtons();
            }
            if (AutoHandleSelectionEffect)
            {
                SetButton(button);
            }
            if (AutoScroll)
            {
                ScrollTo(button);
            }
        }

        /// <summary>
        /// Picks the first child whose parameter string equals commandParameter. If none matches,
        /// nothing changes.
        /// </summary>
        public void SwitchTo(string commandParameter)
        {
            View button = null;
            foreach (var x in Children)
            {
                if (Convert.ToString(GetCommandParameter(x)) == commandParameter)
                {
                    button = x;
                    break;
                }
            }

            if (button != null)
            {                
                SwitchTo(button);
            }
        }
    }
}
