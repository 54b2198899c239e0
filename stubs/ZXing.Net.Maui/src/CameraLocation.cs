// Stand-in for ZXing.Net.Maui's CameraLocation.
namespace ZXing.Net.Maui
{
    public enum CameraLocation
    {
        Rear,
        Front
    }
}
