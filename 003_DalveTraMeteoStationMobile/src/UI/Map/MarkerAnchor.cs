/*
 * Flags giving a marker's anchor within its icon; corners combine two bits, so TopRight is
 * Top|Right = 2|4 = 6.
 */
using System;

namespace DalveTra.MeteoStation.Mobile.UI.Map
{
    [Flags]
    public enum MarkerAnchor
    {
        /// <summary>
        /// Zero, so HasFlag(Center) is true for every value.
        /// </summary>
        Center = 0,
        Left = 1,
        Top = 2,
        Right = 4,
        Bottom = 8,
        TopLeft = Top | Left,
        TopRight = Top | Right,
        BottomLeft = Bottom | Left,
        BottomRight = Bottom | Right,

        // Default
        Default = Bottom,
    }
}
