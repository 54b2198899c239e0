/*
 * Label subclass whose constructor only calls the base constructor.
 */
using Xamarin.Forms;
namespace DalveTra.MeteoStation.Mobile.UI
{
    public class SelectableLabel : Label
    {
        public SelectableLabel() : base()
        {
           
        }
    }
}
