namespace DalveTra.MeteoStation.Mobile.UI;

/// <summary>
/// A time picker with a border (drawn by the platform handler).
/// </summary>
public class TimeEntry : TimePicker
{
    public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(TimeEntry), null);
    public static readonly BindableProperty BorderRadiusProperty = BindableProperty.Create(nameof(BorderRadius), typeof(double), typeof(TimeEntry), 0d);

    /// <summary>
    /// The corner radius of the border (drawn by the platform handler).
    /// </summary>
    public double BorderRadius { get => (double)GetValue(BorderRadiusProperty); set => SetValue(BorderRadiusProperty, value); }

    public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(TimeEntry), 0d);

    public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
    public double BorderWidth { get => (double)GetValue(BorderWidthProperty); set => SetValue(BorderWidthProperty, value); }

    /// <summary>
    /// Opens the time picker (focusing a picker opens it).
    /// </summary>
    public void InvokePicker()
    {
        Focus();
    }
}
