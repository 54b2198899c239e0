// Stand-in for the Android resource designer base of this library (part 003 holds no Android
// resources, so on Android the generated class is empty). The Android build generates
// _Microsoft.Android.Resource.Designer.Resource; on plain net10.0 nothing does. Internal, so that
// part 005, which writes its own designer of that name, sees no second copy.
namespace _Microsoft.Android.Resource.Designer
{
    internal partial class ResourceConstant
    {
    }

    internal partial class Resource : ResourceConstant
    {
    }
}
