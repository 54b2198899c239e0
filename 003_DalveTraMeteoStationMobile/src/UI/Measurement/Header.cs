/*
 * Reusable header control that exposes bindable texts (SuperTitle, Description, Mark, Notes) and
 * draws them through a HeaderTemplate control template. The constructor creates the tap command
 * and makes the view its own binding context, so the template's bindings read these properties.
 * Tapping the mark shows Notes in an alert on the page that contains the control.
 */
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Resources;

namespace DalveTra.MeteoStation.Mobile.UI.Measurement;

public class Header : ContentView
{
	#region Properties

	public static readonly BindableProperty SuperTitleProperty = BindableProperty.Create(nameof(SuperTitle), typeof(string), typeof(Header), string.Empty, BindingMode.OneWay);
	public string SuperTitle { get => (string)GetValue(SuperTitleProperty); set => SetValue(SuperTitleProperty, value); }

	public static readonly BindableProperty DescriptionProperty = BindableProperty.Create(nameof(Description), typeof(string), typeof(Header), string.Empty, BindingMode.OneWay);
	public string Description { get => (string)GetValue(DescriptionProperty); set => SetValue(DescriptionProperty, value); }

	public static readonly BindableProperty MarkProperty = BindableProperty.Create(nameof(Mark), typeof(string), typeof(Header), string.Empty, BindingMode.OneWay);
	public string Mark { get => (string)GetValue(MarkProperty); set => SetValue(MarkProperty, value); }

	/// <summary>
	/// OneWayToSource means the command created in the constructor is pushed out to whatever binds
	/// this property, not read from that binding.
	/// </summary>
	public static readonly BindableProperty MarkTapCommandProperty = BindableProperty.Create(nameof(MarkTapCommand), typeof(Command), typeof(Header), null, BindingMode.OneWayToSource);
	public Command MarkTapCommand { get => (Command)GetValue(MarkTapCommandProperty); set => SetValue(MarkTapCommandProperty, value); }

	public static readonly BindableProperty NotesProperty = BindableProperty.Create(nameof(Notes), typeof(string), typeof(Header), string.Empty, BindingMode.OneWay);
	public string Notes { get => (string)GetValue(NotesProperty); set => SetValue(NotesProperty, value); }

	#endregion

	#region Constructors, destructors, ...

	public Header()
	{
		MarkTapCommand = new Command(MarkTapped);

		// Binds the view to itself so template bindings to SuperTitle, Notes and the other
		// properties resolve on this control.
		BindingContext = this;
		ControlTemplate = new ControlTemplate(typeof(HeaderTemplate));
	}

	protected override void OnBindingContextChanged()
	{
		base.OnBindingContextChanged();
	}

	#endregion

	#region User actions

	private async void MarkTapped()
	{
		// Does nothing when Notes is null, empty or whitespace, or when no page is found through
		// Parent; otherwise the alert shows no title.
		if (!string.IsNullOrWhiteSpace(Notes) && Parent?.GetPage() is { } page) await page.Alert(string.Empty, Notes, AppResources.OK);
	}

	#endregion
}
