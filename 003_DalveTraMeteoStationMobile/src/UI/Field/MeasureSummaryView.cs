/*
 * Shows a row of an icon, a value and its unit. The three child controls are created with the view
 * and added in that order. Each bindable property copies its new value straight into its child
 * through a property-changed callback.
 */
namespace DalveTra.MeteoStation.Mobile.UI.Field;

/// <summary>
/// A field's measure summary: an icon, the value and its unit.
/// </summary>
public class MeasureSummaryView : HorizontalStackLayout
{
    public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(MeasureSummaryView), null,
        propertyChanged: (b, o, n) => ((MeasureSummaryView)b).image.Source = (ImageSource)n);
    public static readonly BindableProperty ValueTextProperty = BindableProperty.Create(nameof(ValueText), typeof(string), typeof(MeasureSummaryView), null,
        propertyChanged: (b, o, n) => ((MeasureSummaryView)b).value.Text = (string)n);
    public static readonly BindableProperty MeasureUnitProperty = BindableProperty.Create(nameof(MeasureUnit), typeof(string), typeof(MeasureSummaryView), null,
        propertyChanged: (b, o, n) => ((MeasureSummaryView)b).unit.Text = (string)n);

    public ImageSource ImageSource { get => (ImageSource)GetValue(ImageSourceProperty); set => SetValue(ImageSourceProperty, value); }
    public string ValueText { get => (string)GetValue(ValueTextProperty); set => SetValue(ValueTextProperty, value); }
    public string MeasureUnit { get => (string)GetValue(MeasureUnitProperty); set => SetValue(MeasureUnitProperty, value); }

    /// <summary>
    /// Fixed at 24 by 24, so the icon takes the same space whatever the size of the image itself.
    /// </summary>
    readonly Image image = new Image { WidthRequest = 24, HeightRequest = 24, VerticalOptions = LayoutOptions.Center };
    readonly Label value = new Label { VerticalTextAlignment = TextAlignment.Center };
    /// <summary>
    /// The unit is drawn smaller, at 10, beside the value, which keeps the label's default size.
    /// </summary>
    readonly Label unit = new Label { VerticalTextAlignment = TextAlignment.Center, FontSize = 10 };

    public MeasureSummaryView()
    {
        Spacing = 4;
        Children.Add(image);
        Children.Add(value);
        Children.Add(unit);
    }
}
