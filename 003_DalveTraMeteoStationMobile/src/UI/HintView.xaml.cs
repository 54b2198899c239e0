/*
 * A toggleable hint overlay: a button flips IsOpen, and the IsOpen change callback swaps the
 * button icon between a cross and a question mark and calls FadeIn or FadeOut on the label and
 * background box. Text and BoxBackgroundColor are bindable, so the XAML template can show them.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using static Microsoft.Maui.Controls.VisualElement;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using DalveTra.MeteoStation.Mobile.Extensions;
using Microsoft.Maui.Graphics;

namespace DalveTra.MeteoStation.Mobile.UI;

public partial class HintView : Grid
{
    /// <summary>
    /// Two-way, with a default of false; isOpenPropertyChanged runs on each change of the value,
    /// whether it is set by a binding or by the button.
    /// </summary>
    public static BindableProperty IsOpenProperty = BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(HintView), false, BindingMode.TwoWay, null, isOpenPropertyChanged);
    public static BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(HintView), string.Empty, BindingMode.TwoWay, null, null, null, null);
    /// <summary>
    /// The default colour is read from application resources when the type is first used, so
    /// Application.Current must already hold this key.
    /// </summary>
    public static BindableProperty BoxBackgroundColorProperty = BindableProperty.Create(nameof(BoxBackgroundColor), typeof(Microsoft.Maui.Graphics.Color), typeof(HintView), (Microsoft.Maui.Graphics.Color)Application.Current.Resources["colorDarkSemiTransparentContainer"], BindingMode.TwoWay, null, null, null, null, null);


    public bool IsOpen
    {
        get => (bool)GetValue(IsOpenProperty);
        set => SetValue(IsOpenProperty, value);
    }

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public Microsoft.Maui.Graphics.Color BoxBackgroundColor
    {
        get => (Microsoft.Maui.Graphics.Color)GetValue(BoxBackgroundColorProperty);
        set => SetValue(BoxBackgroundColorProperty, value);
    }

    public HintView()
	{
        InitializeComponent();
        // Binding the view to itself lets the XAML template bind to Text, IsOpen and
        // BoxBackgroundColor directly.
        BindingContext = this;
    }

    private void Button_Clicked(object sender, EventArgs e)
    {
        IsOpen =!IsOpen;
    }

    private static void isOpenPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if ((bool)newValue)
        {
            ((bindable as HintView).button).ImageSource = "cross.png";
            ((bindable as HintView).label).FadeIn();
            ((bindable as HintView).boxBackground).FadeIn();
        }
        else
        {
            ((bindable as HintView).button).ImageSource = "question.png";
            ((bindable as HintView).label).FadeOut();
            ((bindable as HintView).boxBackground).FadeOut();
        }
    }
}
