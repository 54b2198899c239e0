/*
 * Trigger action that fades an element in or out, optionally after a delay. It animates Opacity
 * between 0 and 1 on the UI thread.
 */
using System.Runtime.CompilerServices;
using DalveTra.MeteoStation.Mobile.Extensions;

namespace DalveTra.MeteoStation.Mobile.UI.TriggerActions;

public class FadeTriggerAction : TriggerAction<VisualElement>
{
	public bool MakeVisible { get; set; }

	public TimeSpan? Delay { get; set; }

	public TimeSpan? Duration { get; set; }

	protected override void Invoke(VisualElement sender)
	{
		// Without Duration, fading in takes 500 ms and fading out 300 ms.
		var duration = (uint)(Duration?.TotalMilliseconds ?? (MakeVisible ? 500 : 300));
		var bounds = AbsoluteLayout.GetLayoutBounds(sender);

		if (Delay is not null)
		{
			// After the delay, Animate is dispatched to the element's UI thread.
			Task.Run(async () =>
			{
				await Task.Delay(Delay.Value);
				sender.Dispatcher.Dispatch(() => Animate(sender, duration));
			});
		}
		else
		{
			Animate(sender, duration);
		}
	}

	void Animate(VisualElement sender, uint duration)
	{
		// Fading in starts from fully transparent, whatever the current opacity.
		if (MakeVisible)
			sender.Opacity = 0;

		// Workaround necessario perché https://github.com/dotnet/maui/issues/9043
		Action<double> callback = new Action<double>(d =>
		{
			// d runs 0 to 1, so fading out maps it to 1 - d.
			if (MakeVisible)
				sender.Opacity = d;
			else
				sender.Opacity = 1 - d;
		});

		sender.Animate(
			nameof(StrikethroughTriggerAction),
			callback,
			16,
			duration,
			Easing.CubicOut,
			(finalValue, canceled) => { }
		);
	}
}
