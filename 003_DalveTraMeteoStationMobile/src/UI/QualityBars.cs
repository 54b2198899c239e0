/*
 * Every property change clears all bars and builds them again from Capacity, Value and the two
 * colours, so no bar keeps state between changes. A Capacity of zero or less gives no bars, and a
 * Value at or above Capacity fills them all.
 */
namespace DalveTra.MeteoStation.Mobile.UI;

/// <summary>
/// A signal-quality meter: <see cref="Capacity"/> bars of rising height, the first
/// <see cref="Value"/> of them in <see cref="FillColor"/>, the rest in <see cref="EmptyColor"/>.
/// </summary>
public class QualityBars : HorizontalStackLayout
{
    public static readonly BindableProperty CapacityProperty = BindableProperty.Create(nameof(Capacity), typeof(int), typeof(QualityBars), 4,
        propertyChanged: (b, o, n) => ((QualityBars)b).Rebuild());
    public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(int), typeof(QualityBars), 0,
        propertyChanged: (b, o, n) => ((QualityBars)b).Rebuild());
    public static readonly BindableProperty FillColorProperty = BindableProperty.Create(nameof(FillColor), typeof(Color), typeof(QualityBars), Colors.White,
        propertyChanged: (b, o, n) => ((QualityBars)b).Rebuild());
    public static readonly BindableProperty EmptyColorProperty = BindableProperty.Create(nameof(EmptyColor), typeof(Color), typeof(QualityBars), Colors.Gray,
        propertyChanged: (b, o, n) => ((QualityBars)b).Rebuild());

    public int Capacity { get => (int)GetValue(CapacityProperty); set => SetValue(CapacityProperty, value); }
    public int Value { get => (int)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
    public Color FillColor { get => (Color)GetValue(FillColorProperty); set => SetValue(FillColorProperty, value); }
    public Color EmptyColor { get => (Color)GetValue(EmptyColorProperty); set => SetValue(EmptyColorProperty, value); }

    public QualityBars()
    {
        Spacing = 2;
        // Change callbacks do not run for defaults, so this call draws the default four empty
        // bars.
        Rebuild();
    }

    void Rebuild()
    {
        Children.Clear();
        for (int i = 0; i < Capacity; i++)
        {
            // Bar i is 4 * (i + 1) high; for example, Capacity 4 and Value 2 give heights 4, 8, 12
            // and 16 with the first two filled, and End alignment lines up their bottoms.
            Children.Add(new BoxView
            {
                WidthRequest = 4,
                HeightRequest = 4 * (i + 1),
                VerticalOptions = LayoutOptions.End,
                Color = i < Value ? FillColor : EmptyColor,
            });
        }
    }
}
