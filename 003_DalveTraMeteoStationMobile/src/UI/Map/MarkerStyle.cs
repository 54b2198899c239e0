/*
 * Describes how marker text is drawn: colour, typeface, optional size and shadow. Colours and font
 * family names are read from the current application's resources when the class is first used, so
 * the application must exist by then. The preset styles are built from these values.
 */
namespace DalveTra.MeteoStation.Mobile.UI.Map;

public class MarkerStyle
{
    public static readonly Color ColorBright = (Color)Application.Current!.Resources["colorBright"];
    public static readonly Color ColorDark = (Color)Application.Current!.Resources["colorDark"];
    public static readonly Color ColorWarning = (Color)Application.Current!.Resources["colorWarning"];
    /// <summary>
    /// Takes the FontFamily setter value from the named label style, and First throws if that style
    /// sets no font family.
    /// </summary>
    public static string NormalTypeface = ((Style)Application.Current!.Resources["defaultLabel"]).Setters.First(x => x.Property == Label.FontFamilyProperty).Value.ToString()!;
    public static string BoldTypeface = ((Style)Application.Current!.Resources["defaultBoldLabel"]).Setters.First(x => x.Property == Label.FontFamilyProperty).Value.ToString()!;
    public static string SymbolTypeface = ((Style)Application.Current!.Resources["symbolLabel"]).Setters.First(x => x.Property == Label.FontFamilyProperty).Value.ToString()!;

    /// <summary>
    /// These are declared after the colours and typefaces because static initialisation runs in
    /// text order and needs them already set.
    /// </summary>
    public static readonly MarkerStyle RegularStyle = new (ColorBright, NormalTypeface);
    public static readonly MarkerStyle BoldStyle = new (ColorBright, BoldTypeface);
    public static readonly MarkerStyle WarningStyle = new (ColorDark, BoldTypeface);
    public static readonly MarkerStyle SymbolStyle = new (ColorBright, SymbolTypeface) { TextSize = 18 };
    public static readonly MarkerStyle SymbolStandaloneStyle = new (ColorWarning, SymbolTypeface) { TextSize = 44, TextShadow = true };

    public Color TextColor { get; }
    public bool TextShadow { get; set; }
    /// <summary>
    /// Null when no size is set, and only the symbol presets set one.
    /// </summary>
    public int? TextSize { get; set; }
    public string Typeface { get; }

    public MarkerStyle(Color textColor, bool bold) : this(textColor, bold ? BoldTypeface : NormalTypeface) { }

    public MarkerStyle(Color textColor, string typeface)
    {
        TextColor = textColor;
        Typeface = typeface;
    }
}
