/*
 * Grid subclass that adds no behaviour of its own.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace DalveTra.MeteoStation.Mobile.UI
{
    public class GridView : Grid
    {
        public GridView()
        {
        }
    }
}
