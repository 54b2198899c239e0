namespace DalveTra.MeteoStation.Mobile.Events
{
    /// <summary>
    /// Touch position and phase flags; every flag stays false when built with only coordinates.
    /// </summary>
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
        public bool IsMoved { get; set; } // IsMoved is not set in the PointerEventArgs constructor, but instead must be set explicitly.
        public bool IsUp { get; }
    }
}
