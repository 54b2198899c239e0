/*
 * Declares a BoxView subclass whose constructor adds no behavior of its own.
 */
namespace DalveTra.MeteoStation.Mobile.UI;

public class RoundBoxView : BoxView
{
    public RoundBoxView()
    {          
    }
}
