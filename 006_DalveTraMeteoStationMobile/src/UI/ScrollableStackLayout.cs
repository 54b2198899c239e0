/*
 * Wraps an inner CondensedStackLayout, optionally inside a ScrollView, so callers use it as one
 * stack while the children actually live in the inner stack. The constructor picks the shape once:
 * with scrolling, the outer layout holds a ScrollView whose content is the stack; without it, the
 * outer layout holds the stack directly. The setters for background, orientation and layout
 * options copy each value to the outer layout, the stack and, when scrolling, the ScrollView.
 * OnSizeAllocated records the outer size, which ScrollTo uses as the viewport length when
 * centering an element.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.UI
{
    /// <summary>
    /// A stack layout that is placed inside a scrollview.
    /// </summary>
    public class ScrollableStackLayout : StackLayout
    {
        /// <summary>
        /// Gets Stack Spacing.
        /// </summary>
        public double Spacing { get => stack.Spacing; set => stack.Spacing = value; }


        /// <summary>
        /// Gets or sets background color.
        /// </summary>
        public new Color BackgroundColor
        {
            get => base.BackgroundColor;
            set
            {
                base.BackgroundColor = value;
                stack.BackgroundColor = value;
                if (IsScrollAllowed)
                    scroll.BackgroundColor = value;
            }
        }

        /// <summary>
        /// Gets Stack orientation.
        /// </summary>
        public new StackOrientation Orientation
        {
            get => base.Orientation;
            set
            {
                base.Orientation = value;
                stack.Orientation = value;
                // A horizontal stack maps to horizontal scrolling, and any other value scrolls
                // vertically.
                if (IsScrollAllowed)
                    scroll.Orientation = value == StackOrientation.Horizontal ? ScrollOrientation.Horizontal : ScrollOrientation.Vertical;
            }
        }


        /// <summary>
        /// Hides the base VerticalOptions so the value also reaches the inner stack and the scroll
        /// view; HorizontalOptions below works the same way.
        /// </summary>
        public new LayoutOptions VerticalOptions
        {
            get
            {
                return base.VerticalOptions;
            }
            set
            {
                base.VerticalOptions = value;
                stack.VerticalOptions = value;
                if (IsScrollAllowed)
                    scroll.VerticalOptions = value;
            }
        }

        public new LayoutOptions HorizontalOptions
        {
            get
            {
                return base.HorizontalOptions;
            }
            set
            {
                base.HorizontalOptions = value;
                stack.HorizontalOptions = value;
                if (IsScrollAllowed)
                    scroll.HorizontalOptions = value;
            }
        }

        /// <summary>
        /// Gets list si children.
        /// </summary>
        public new IList<View> Children => stack.Children;

        /// <summary>
        /// gets the base child layout.
        /// </summary>
        protected IList<View> BaseChildren => base.Children;

        /// <summary>
        /// Indicates if Scroll is allowed.
        /// </summary>
        public bool IsScrollAllowed { get; }

        /// <summary>
        /// Holds a reference to the stack layout.
        /// </summary>
        CondensedStackLayout stack = new CondensedStackLayout();

        /// <summary>
        /// Holds reference to scroll view.
        /// </summary>
        ScrollView scroll = new ScrollView();

        double width;

        double height;

        /// <summary>
        /// Main constructor
        /// </summary>
        public ScrollableStackLayout(bool allowScroll)
        {
            // IsScrollAllowed is get-only and fixed here. When it is false, the ScrollView is
            // created but never attached, so the setters skip it and ScrollTo returns early.
            IsScrollAllowed = allowScroll;
            if (IsScrollAllowed)
            {
                scroll.Content = stack;
                base.Children.Add(scroll);
            }
            else
            {
                base.Children.Add(stack);
            }
           
        }

        /// <summary>
        /// The parameterless form enables scrolling.
        /// </summary>
        public ScrollableStackLayout() : this(true)
        {
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Stores the last allocated width and height, which ScrollTo reads as the visible
            // viewport; before any allocation both are 0.
            if (this.width != width || this.height!=height)
            {
                this.width = width;
                this.height = height;
            }
        }

        /// <summary>
        /// Scroll to element
        /// </summary>
        /// <param name="element">Element.</param>
        /// <param name="position">Position.</param>
        /// <param name="animated">Indicates if should beanimated.</param>
        public Task ScrollToAsync(Element element, ScrollToPosition position, bool animated)
        {
            return scroll.ScrollToAsync(element, position, animated);
        }

        public async Task ScrollTo(VisualElement element)
        {
            // Without a ScrollView in the tree there is nothing to scroll.
            if (!IsScrollAllowed)
            {
                return; 
            }
            bool isHorizontal = stack.Orientation == StackOrientation.Horizontal;

            // cs is the total content length and vs the viewport length, both taken along the
            // stack orientation.
            var cs = isHorizontal ? scroll.ContentSize.Width : scroll.ContentSize.Height;
            var vs = isHorizontal ? this.width : this.height;




            // Content that already fits the viewport needs no scrolling.
            if (cs > vs)
            {
                // Takes the children before the target; a FormattedTabButton also matches when its
                // inner Button is the element. If nothing matches, every child is counted.
                var before = stack.Children.TakeWhile(e => e != element && (e as FormattedTabButton)?.Button != element );

                // The summed sizes of the preceding children give the target's start offset.
                double viewToSkip = isHorizontal ? before.Select(e => e.Width).DefaultIfEmpty(0).Sum() : before.Select(e => e.Height).DefaultIfEmpty(0).Sum(); 
                double elementSize = isHorizontal ? element.Width : element.Height;
                // Centers the element in the viewport: for example, offset 300, viewport 400 and
                // element 100 give 300 - 150 = 150.
                double desiredPos = viewToSkip - (vs - elementSize) / 2;
                // Clamped at 0 so that elements near the start scroll to the very beginning.
                if (desiredPos < 0)
                    desiredPos = 0;
              

                // Clamped so the viewport never runs past the end of the content: with cs 1000 and
                // vs 400, a desiredPos of 700 becomes 600.
                if (cs - desiredPos < vs)
                    desiredPos = cs - vs;

                double x = isHorizontal ? desiredPos : 0;
                double y = isHorizontal ? 0 : desiredPos;

                // Scrolls with animation along one axis only; the other coordinate stays 0.
                await scroll.ScrollToAsync(x, y, true);
            }
        }
    }
}
