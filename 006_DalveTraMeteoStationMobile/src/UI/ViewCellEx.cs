/*
 * ViewCell subclass that adds nothing beyond an empty constructor.
 */
using Xamarin.Forms;
namespace DalveTra.MeteoStation.Mobile.UI
{
    public class ViewCellEx : ViewCell
    {
        public ViewCellEx()
        {
        }
    }
}
