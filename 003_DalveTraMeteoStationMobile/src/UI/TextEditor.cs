/*
 * Adds a border colour, corner radius and border width to Editor as bindable properties. The class
 * only stores these values; nothing in it reads them.
 */
namespace DalveTra.MeteoStation.Mobile.UI;

/// <summary>
/// A multi-line text box with a border (drawn by the platform handler).
/// </summary>
public class TextEditor : Editor
{
    /// <summary>
    /// Defaults are no colour, a radius of 0 and a width of 0 until a setter, style or binding
    /// changes them.
    /// </summary>
    public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(TextEditor), null);
    public static readonly BindableProperty BorderRadiusProperty = BindableProperty.Create(nameof(BorderRadius), typeof(double), typeof(TextEditor), 0d);
    public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(TextEditor), 0d);

    public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
    public double BorderRadius { get => (double)GetValue(BorderRadiusProperty); set => SetValue(BorderRadiusProperty, value); }
    public double BorderWidth { get => (double)GetValue(BorderWidthProperty); set => SetValue(BorderWidthProperty, value); }
}
