using Microsoft.Maui.Controls;

namespace DalveTra.MeteoStation.Mobile.Droid.Standard
{
    /// <summary>
    /// Defines a resource.
    /// </summary>
    public class Resource : _Microsoft.Android.Resource.Designer.ResourceConstant
    {
    }
}
