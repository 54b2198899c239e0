/*
 * Extension helpers that turn a MAUI color into a hex string, give it a new alpha by way of HSL,
 * or convert it to a SkiaSharp color, plus shortcuts to the app's accent color and its
 * "colorBright" resource.
 */
using SkiaSharp;
using Color = Microsoft.Maui.Graphics.Color;

namespace DalveTra.MeteoStation.Mobile.Extensions;

public static class EColor
{
    public static string ToHex(this Color color)
    {
        // Each channel is scaled from 0–1 and truncated, not rounded, so 0.5 gives 127 (7F); alpha
        // is left out of the string.
        int r = (int)(255 * color.Red);
        int g = (int)(255 * color.Green);
        int b = (int)(255 * color.Blue);

        return $"#{r:X2}{g:X2}{b:X2}";
    }

    public static Color WithAlpha(this Color color, double alpha)
    {
        return Color.FromHsla(color.GetHue(), color.GetSaturation(), color.GetLuminosity(), alpha);
    }

    public static SKColor ToSkia(this Color color)
    {
        return new SKColor(
            (byte)(255 * color.Red),
            (byte)(255 * color.Green),
            (byte)(255 * color.Blue),
            (byte)(255 * color.Alpha));
    }

    public static Color Accent => Application.AccentColor;
    public static Color Default => (Color)Application.Current.Resources["colorBright"];
}
