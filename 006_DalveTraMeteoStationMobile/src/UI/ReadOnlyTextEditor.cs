/*
 * Subclass of TextEditor with an empty constructor that adds no behavior.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace DalveTra.MeteoStation.Mobile.UI
{
    public class ReadOnlyTextEditor : TextEditor
    {
        public ReadOnlyTextEditor()
        {
        }
    }
}
