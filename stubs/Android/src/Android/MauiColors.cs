// Stand-in for MAUI's Android color conversion (Microsoft.Maui.Platform ColorExtensions.ToPlatform: MAUI color to Android.Graphics.Color).
namespace Microsoft.Maui.Platform
{
    public static class AndroidColorExtensions
    {
        public static Android.Graphics.Color ToPlatform(this Microsoft.Maui.Graphics.Color self)
        {
            self.ToRgba(out byte r, out byte g, out byte b, out byte a);
            return new Android.Graphics.Color(r, g, b, a);
        }
    }
}

namespace Microsoft.Maui.Controls.Compatibility.Platform.Android
{
    /// <summary>MAUI Compatibility's Android color conversion (ColorExtensions.ToAndroid), the same as ToPlatform.</summary>
    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Microsoft.Maui.Graphics.Color self) => Microsoft.Maui.Platform.AndroidColorExtensions.ToPlatform(self);
    }
}
