/*
 * Extension methods that turn Xamarin.Forms colors, whose channels run from 0 to 1, into hex
 * strings and SkiaSharp colors, or swap their alpha.
 */
using SkiaSharp;
using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.Extensions
{
    public static class EColor
    {
        public static string ToHex(this Color color)
        {
            // Each channel is scaled to 0–255 and truncated, so R = 0.5 gives 127, written as 7F.
            int r = (int)(255 * color.R);
            int g = (int)(255 * color.G);
            int b = (int)(255 * color.B);

            // Alpha is not written, so the result has the form #RRGGBB.
            return string.Format("#{0:X2}{1:X2}{2:X2}", r, g, b);
        }
        public static Color WithAlpha(this Color color, double alpha)
        {
            return Color.FromHsla(color.Hue, color.Saturation, color.Luminosity, alpha);
        }

        /// <summary>
        /// Converts Xamarin color to SkiaSharp color
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public static SKColor ToSkia(this Color color)
        {
            return new SKColor(
                (byte)(255 * color.R),
                (byte)(255 * color.G),
                (byte)(255 * color.B),
                (byte)(255 * color.A));
        }
    }
}
