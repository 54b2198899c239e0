/*
 * Subclass of ViewCell that adds only an empty constructor.
 */
namespace DalveTra.MeteoStation.Mobile.UI
{
    public class ViewCellEx : ViewCell
    {
        public ViewCellEx()
        {
        }
    }
}
