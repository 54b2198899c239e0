/*
 * Label subclass whose only member is an empty parameterless constructor.
 */
using Microsoft.Maui.Controls;

namespace DalveTra.MeteoStation.Mobile.UI
{
    public class HyperLabel : Label
    {
        public HyperLabel()
        {
        }
    }
}
