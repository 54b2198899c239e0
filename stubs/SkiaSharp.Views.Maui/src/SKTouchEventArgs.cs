// Stand-in for SkiaSharp.Views.Maui's SKTouchEventArgs and SKTouchAction.
using System;

namespace SkiaSharp.Views.Maui
{
    public enum SKTouchAction
    {
        Entered,
        Pressed,
        Moved,
        Released,
        Cancelled,
        Exited,
        WheelChanged,
    }

    /// <summary>
    /// Unlike SkiaSharp's, no device type, mouse button, wheel delta or pressure here.
    /// </summary>
    public class SKTouchEventArgs : EventArgs
    {
        public SKTouchEventArgs(long id, SKTouchAction type, SKPoint location, bool inContact)
        {
            Id = id;
            ActionType = type;
            Location = location;
            InContact = inContact;
        }

        public bool Handled { get; set; }

        public long Id { get; }

        public SKTouchAction ActionType { get; }

        /// <summary>In the canvas's pixels.</summary>
        public SKPoint Location { get; }

        public bool InContact { get; }
    }
}
