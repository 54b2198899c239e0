/*
 * Puts a zero-spacing inner stack inside this layout, optionally wrapped in a ScrollView, so
 * callers add children to the inner stack while this layout holds only the wrapper. The spacing
 * property maps to the inner stack. The colour, orientation and alignment setters forward each
 * value to the inner stack and, when scrolling is allowed, to the scroll view. The last allocated
 * size is cached so that ScrollTo can center a child within the visible extent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;

namespace DalveTra.MeteoStation.Mobile.UI
{
    public class ScrollableStackLayout : StackLayout
    {
        /// <summary>
        /// Spacing maps to the inner stack, where the children live, not to this outer layout.
        /// </summary>
        public double Spacing
        {
            get
            {
                return stack.Spacing;
            }
            set
            {
                stack.Spacing = value;
            }
        }
        public new Color BackgroundColor
        {
            get
            {
                return base.BackgroundColor;
            }
            set
            {
                base.BackgroundColor = value;
                stack.BackgroundColor = value;
                if (IsScrollAllowed) { scroll.BackgroundColor = value; }
            }
        }
        public new StackOrientation Orientation
        {
            get
            {
                return base.Orientation;
            }
            set
            {
                base.Orientation = value;
                stack.Orientation = value;
                // The scroll direction follows the stack direction, so overflow scrolls along the
                // stacking axis.
                if (IsScrollAllowed) { scroll.Orientation = value == StackOrientation.Horizontal ? ScrollOrientation.Horizontal : ScrollOrientation.Vertical; }
            }
        }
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
                if (IsScrollAllowed) { scroll.VerticalOptions = value; }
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
                if (IsScrollAllowed) { scroll.HorizontalOptions = value; }
            }
        }
        /// <summary>
        /// Items added through Children go into the inner stack, inside the scroll view when there
        /// is one. BaseChildren exposes the outer list that holds the wrapper.
        /// </summary>
        public new IList<IView> Children => stack.Children;
        protected IList<IView> BaseChildren => base.Children;
        private CondensedStackLayout stack;
        private ScrollView scroll;
        /// <summary>
        /// This is fixed at construction because the child tree is built once from it. When it is
        /// false, the scroll view exists but is never attached, and the setters skip it.
        /// </summary>
        public bool IsScrollAllowed { get; }

        public ScrollableStackLayout() : this(true) { }

        public ScrollableStackLayout(bool allowScroll)
        {
            stack = new CondensedStackLayout();
            scroll = new ScrollView();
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
        private double width;
        private double height;

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Records the latest allocated size, which ScrollTo uses as the visible extent along
            // the stacking axis.
            if (this.width != width || this.height != height)
            {
                this.width = width;
                this.height = height;
            }
        }
        public Task ScrollToAsync(Element element, ScrollToPosition position, bool animated)
        {
            return scroll.ScrollToAsync(element, position, animated);
        }
        public async Task ScrollTo(VisualElement element)
        {
            if (!IsScrollAllowed) { return; }
            var isHorientation = stack.Orientation == StackOrientation.Horizontal;
            var scrollSize = isHorientation ? scroll.ContentSize.Width : scroll.ContentSize.Height;
            var size = isHorientation ? this.width : this.height;
            const int spacing = 1;//margin
            // Scrolls only when the content is longer than the visible extent along the axis.
            if (scrollSize > size)
            {
                // Collects the children before the target. A FormattedTabButton wrapper whose
                // Button is the element also ends the walk.
                var consumed = stack.Children.TakeWhile(e => e != element && ((e as FormattedTabButton)?.Button != element));
                // This is the target's leading edge: the sizes of the preceding children plus one
                // unit of assumed gap per child.
                double required = (isHorientation ? consumed.Select(e => e.Width).DefaultIfEmpty().Sum() : consumed.Select(e => e.Height).DefaultIfEmpty().Sum()) + consumed.Count() * spacing;
                var eltSize = isHorientation ? element.Width : element.Height;
                // Centers the target in view. With required 300, visible 200 and element 50, the
                // offset is 300 - 75 = 225.
                double offset = required - (size - eltSize) / 2;
                if (offset < 0) { offset = 0; }
                // Clamps the offset so the view never scrolls past the end. With scrollSize 400
                // and size 200, an offset of 225 leaves 175 < 200, so it becomes 200.
                if (scrollSize - offset < size) { offset = scrollSize - size; }
                double x = isHorientation ? offset : 0;
                double y = isHorientation ? 0 : offset;
                await scroll.ScrollToAsync(x, y, true);
            }
        }
    }
}
