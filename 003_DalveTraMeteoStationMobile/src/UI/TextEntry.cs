namespace DalveTra.MeteoStation.Mobile.UI;

/// <summary>
/// A text box with a border colour (drawn by the platform handler).
/// </summary>
public class TextEntry : Entry
{
    public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(TextEntry), null);
    public static readonly BindableProperty BorderRadiusProperty = BindableProperty.Create(nameof(BorderRadius), typeof(double), typeof(TextEntry), 0d);

    /// <summary>
    /// The corner radius of the border (drawn by the platform handler).
    /// </summary>
    public double BorderRadius { get => (double)GetValue(BorderRadiusProperty); set => SetValue(BorderRadiusProperty, value); }

    public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(TextEntry), 0d);

    /// <summary>
    /// The width of the border (drawn by the platform handler).
    /// </summary>
    public double BorderWidth { get => (double)GetValue(BorderWidthProperty); set => SetValue(BorderWidthProperty, value); }

    public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }

    /// <summary>
    /// When set, pasted text is replaced by its first match (the platform handler applies it).
    /// </summary>
    public System.Text.RegularExpressions.Regex FilterPasteRegex { get => (System.Text.RegularExpressions.Regex)GetValue(FilterPasteRegexProperty); set => SetValue(FilterPasteRegexProperty, value); }

    public static readonly BindableProperty FilterPasteRegexProperty = BindableProperty.Create(nameof(FilterPasteRegex), typeof(System.Text.RegularExpressions.Regex), typeof(TextEntry), null);
}
