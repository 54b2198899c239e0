/*
 * Describes a pointer event at an X/Y position with down, pressed and up flags; the two-argument
 * constructor leaves every flag false.
 */
using System;

namespace DalveTra.MeteoStation.Mobile.Events
{
    public class PointerEventArgs : EventArgs
    {
        public PointerEventArgs(float x, float y)
        {
            X = x;
            Y = y;
        }

        public PointerEventArgs(float x, float y, bool isDown, bool isPressed, bool isUp)
        {
            X = x;
            Y = y;
            IsDown = isDown;
            IsPressed = isPressed;
            IsUp = isUp;
        }

        public float X { get; }
        public float Y { get; }
        public bool IsDown { get; }
        public bool IsPressed { get; }
        /// <summary>
        /// IsMoved alone has a setter and neither constructor assigns it, so it starts false until
        /// set afterwards.
        /// </summary>
        public bool IsMoved { get; set; }
        public bool IsUp { get; }
    }
}
