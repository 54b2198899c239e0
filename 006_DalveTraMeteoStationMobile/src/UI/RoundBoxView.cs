using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.UI
{
    /// <summary>
    /// A BoxView with rounded rendering.
    /// </summary>
    public class RoundBoxView : BoxView
    {
        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public RoundBoxView()
        {


        }
    }
}
