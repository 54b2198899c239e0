/*
 * Stack layout whose constructor sets the gap between its children to zero.
 */
using Microsoft.Maui.Controls;

namespace DalveTra.MeteoStation.Mobile.UI
{
    public class CondensedStackLayout : StackLayout
    {
        public CondensedStackLayout()
        {
            Spacing = 0;
        }
    }
}
