/*
 * Declares a tab button: a Clicked event, an accent Color, a command parameter and a selected
 * flag.
 */
using System;
using Microsoft.Maui.Graphics;

namespace DalveTra.MeteoStation.Mobile.UI
{
    public interface ISelectableTabButton
    {
        event EventHandler Clicked;

        Color Accent { get; set; }
        object CommandParameter { get; set; }
        bool IsSelected { get; set; }
    }
}
