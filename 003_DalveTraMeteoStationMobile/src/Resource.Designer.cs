namespace DalveTra.MeteoStation.Mobile
{
    public class Resource : _Microsoft.Android.Resource.Designer.Resource
    {
    }
}
