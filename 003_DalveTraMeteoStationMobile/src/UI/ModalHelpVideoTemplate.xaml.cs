/*
 * A scroll view that, on each layout pass, publishes the smaller of its allocated width and height
 * through a bindable property that bindings can read.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ModalHelpVideoTemplate : ScrollView
{
    public static BindableProperty MediaDimensionProperty =
        BindableProperty.Create(nameof(MediaDimension), typeof(double), typeof(ModalHelpVideoTemplate), default, BindingMode.OneWay);

    public double MediaDimension
    {
        get => (double)GetValue(MediaDimensionProperty);
        set => SetValue(MediaDimensionProperty, value);
    }

    public ModalHelpVideoTemplate()
    {
        InitializeComponent();
    }

    protected override void OnSizeAllocated(double width, double height)
    {
        base.OnSizeAllocated(width, height);

        // Taking the minimum gives the largest square that fits both sides: for example, a 360 by
        // 640 allocation gives 360.
        double mediaDimension = Math.Min(width, height);

        MediaDimension = mediaDimension;
    }
}
