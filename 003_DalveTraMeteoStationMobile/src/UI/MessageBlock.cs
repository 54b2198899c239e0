/*
 * Declares the message block's two bindable properties: the message text, empty by default, and an
 * error flag, true by default. The wrappers go through the bindable property store so that
 * bindings observe every change.
 */
using Microsoft.Maui.Controls;

namespace DalveTra.MeteoStation.Mobile.UI;

public partial class MessageBlock
{
	public static BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(MessageBlock), string.Empty, BindingMode.OneWay);

	public string Text
	{
		get => (string)GetValue(TextProperty);
		set => SetValue(TextProperty, value);
	}

	public static BindableProperty IsErrorProperty = BindableProperty.Create(nameof(IsError), typeof(bool), typeof(MessageBlock), true, BindingMode.OneWay);

	public bool IsError
	{
		get => (bool)GetValue(IsErrorProperty);
		set => SetValue(IsErrorProperty, value);
	}
}
