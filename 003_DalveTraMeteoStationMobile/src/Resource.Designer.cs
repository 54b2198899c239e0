namespace DalveTra.MeteoStation.Mobile
{
    internal partial class Resource : _Microsoft.Android.Resource.Designer.Resource
    {
    }
}
