using System.Collections.Generic;
using Android.Content;
using Android.Graphics;

namespace DalveTra.MeteoStation.Mobile.Droid.Extensions;

/// <summary>
/// Loads a font family from the app's assets ("Fonts/NAME.ttf", then "NAME.ttf"), once per name.
/// </summary>
public static class ETypeface {
    private static readonly Dictionary<string, Typeface> cache = new Dictionary<string, Typeface>();

    public static Typeface CreateFromAsset(Context context, string fontFamily) {
        if (string.IsNullOrWhiteSpace(fontFamily))
            return null;

        // A family may come as "File.ttf#Family name"; only the file part names the asset.
        var name = fontFamily.Split('#')[0];
        if (!name.EndsWith(".ttf") && !name.EndsWith(".otf"))
            name += ".ttf";

        lock (cache) {
            if (cache.TryGetValue(name, out var typeface))
                return typeface;

            try {
                typeface = Typeface.CreateFromAsset(context.Assets, "Fonts/" + name);
            }
            catch (Java.Lang.Exception) {
                try {
                    typeface = Typeface.CreateFromAsset(context.Assets, name);
                }
                catch (Java.Lang.Exception) {
                    // A missing font falls back to the system font.
                    typeface = Typeface.Default;
                }
            }
            cache[name] = typeface;
            return typeface;
        }
    }
}
