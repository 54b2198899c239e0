/*
 * A Xamarin.Forms Label subclass that adds no behavior of its own.
 */
using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.UI
{
    public class HyperLabel : Label
    {
        public HyperLabel()
        {
        }
    }
}
