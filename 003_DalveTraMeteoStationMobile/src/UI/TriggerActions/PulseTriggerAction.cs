using System;
using DalveTra.MeteoStation.Mobile.Extensions;

#nullable enable
namespace DalveTra.MeteoStation.Mobile.UI.TriggerActions
{
	public class PulseTriggerAction : TriggerAction<VisualElement>
	{
		public double Start { get; set; }
		public double End { get; set; } = 0.7;
		public uint Length { get; set; } = 500;

		public int Delay { get; set; } = 500;

		protected override void Invoke(VisualElement sender)
		{
			// A zero or negative Delay starts the pulse at once, on the calling thread.
			if (Delay > 0)
			{
				ETask.Run(async () =>
				{
					await Task.Delay(Delay);

					// Delayed animation is executed in another thread, so we will need
					// to run the animation on the main thread
					MainThread.BeginInvokeOnMainThread(() =>
					{
						InvokeInternal(sender);
					});
				});
			}
			else
			{
				InvokeInternal(sender);
			}
		}

		void InvokeInternal(VisualElement sender)
		{
			// Pulses opacity between Start and End over Length ms, at a 16 ms frame rate.
			sender.PulseOpacity(Start, End, 16, Length, null, true, null);
		}
	}
}
