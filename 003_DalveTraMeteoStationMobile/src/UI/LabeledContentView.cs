/*
 * Content view that exposes a label, a content row height and a message with its colour and
 * visibility as bindable properties. It draws them through LabeledContentViewTemplate, which the
 * constructor installs as its control template. The message colour default comes from application
 * resources.
 */
using System.ComponentModel;

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

using Color = Microsoft.Maui.Graphics.Color;

namespace DalveTra.MeteoStation.Mobile.UI;

public class LabeledContentView : ContentView
{
	public static readonly BindableProperty LabelProperty
			= BindableProperty.Create(nameof(Label), typeof(string), typeof(LabeledContentView));

	public string Label
	{
		get => (string)GetValue(LabelProperty);
		set => SetValue(LabelProperty, value);
	}

	/// <summary>
	/// Defaults to an absolute height of 48 units.
	/// </summary>
	public static readonly BindableProperty ContentHeightProperty
			= BindableProperty.Create(nameof(ContentHeight),
									  typeof(GridLength),
									  typeof(LabeledContentView),
									  new GridLength(48));

	public GridLength ContentHeight
	{
		get => (GridLength)GetValue(ContentHeightProperty);
		set => SetValue(ContentHeightProperty, value);
	}

	public static readonly BindableProperty MessageProperty
				= BindableProperty.Create(nameof(Message), typeof(string), typeof(LabeledContentView));

	public string Message
	{
		get => (string)GetValue(MessageProperty);
		set => SetValue(MessageProperty, value);
	}

	public static readonly BindableProperty MessageColorProperty
		= BindableProperty.Create(nameof(MessageColor), typeof(Color), typeof(LabeledContentView), Application.Current!.Resources["colorMessageErrorBackground"]);

	public Color MessageColor
	{
		get => (Color)GetValue(MessageColorProperty);
		set => SetValue(MessageColorProperty, value);
	}

	public static readonly BindableProperty MessageIsVisibleProperty
		= BindableProperty.Create(nameof(MessageIsVisible), typeof(bool), typeof(LabeledContentView));

	public bool MessageIsVisible
	{
		get => (bool)GetValue(MessageIsVisibleProperty);
		set => SetValue(MessageIsVisibleProperty, value);
	}

	public LabeledContentView()
	{
		// Copies the property defaults in as local values on each new instance.
		ContentHeight = (GridLength)ContentHeightProperty.DefaultValue;
		MessageColor = (Color)MessageColorProperty.DefaultValue;

		// Built from a type, so each view gets its own LabeledContentViewTemplate instance.
		ControlTemplate = new ControlTemplate(typeof(LabeledContentViewTemplate));
	}

}
