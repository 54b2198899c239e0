/*
 * A header layout that briefly shows its title and subtitle over a background when tapped, or when
 * code pushes a temporary message. Tapping runs Blink, which fades the background and label in on
 * the main thread, then fades them out after five seconds. The isShown flag blocks overlapping
 * blinks. BlinkTemporary swaps in new text, blinks, and after seven seconds puts back the text
 * saved when the first of any overlapping temporary calls began.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls.Xaml;
using DalveTra.MeteoStation.Mobile.Extensions;

namespace DalveTra.MeteoStation.Mobile.UI;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class StatusHeader : AbsoluteLayout
{
	public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string),
		typeof(StatusHeader),
		null, BindingMode.OneWay);

	public static readonly BindableProperty SubTitleProperty = BindableProperty.Create(nameof(SubTitle), typeof(string),
		typeof(StatusHeader),
		null, BindingMode.OneWay);

	private bool isShown;

	private int pendingTemporaryCount;
	private string originalTitle;
	private string originalSubTitle;

	public string Title
	{
		get => (string)GetValue(TitleProperty);
		set => SetValue(TitleProperty, value);
	}

	public string SubTitle
	{
		get => (string)GetValue(SubTitleProperty);
		set => SetValue(SubTitleProperty, value);
	}

	public Command TapCommand { get; }

	public StatusHeader()
	{
		TapCommand = new Command(Blink);

		InitializeComponent();
	}

	/// <summary>
	/// Returns early while a blink is running or when both texts are blank. isShown is set before
	/// the main-thread work is queued, so repeated taps in between are ignored.
	/// </summary>
	private void Blink()
	{
		if (isShown)
			return;

		if (string.IsNullOrWhiteSpace(Title) && string.IsNullOrWhiteSpace(SubTitle))
			return;

		isShown = true;

		MainThread.BeginInvokeOnMainThread(() =>
		{
			background.FadeIn(false, 16, 250);

			label.FadeIn(false, 16, 500);

			ETask.Run(async () =>
			{
				await Task.Delay(5000);

				MainThread.BeginInvokeOnMainThread(() =>
				{
					isShown = false;
					label.FadeOut(false, 16, 250);
					background.FadeOut(false, 16, 750);
				});
			});
		});
	}

	public void BlinkTemporary(string title, string subTitle = null)
	{
		// Only the first of overlapping calls saves the text. With title "A", calls for "B" and
		// then "C" both restore "A", not "B".
		if (pendingTemporaryCount++ == 0)
		{
			originalTitle = Title;
			originalSubTitle = SubTitle;
		}

		var previousTitle = originalTitle;
		var previousSubTitle = originalSubTitle;

		Title = title;
		SubTitle = subTitle;

		Blink();

		ETask.Run(async () =>
		{
			await Task.Delay(7000);

			MainThread.BeginInvokeOnMainThread(() =>
			{
				pendingTemporaryCount--;

				// Restores only if no later call replaced this text, so a newer message stays
				// visible.
				if (Title == title)
					Title = previousTitle;

				if (SubTitle == subTitle)
					SubTitle = previousSubTitle;
			});
		});
	}
}
