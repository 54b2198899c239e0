/*
 * Trigger action that slides the element by TranslationX using the Slide extension, over 750 ms
 * after MillisecondsDelay.
 */
using DalveTra.MeteoStation.Mobile.Extensions;

#nullable enable
namespace DalveTra.MeteoStation.Mobile.UI.TriggerActions
{
	public class SlideTriggerAction : TriggerAction<VisualElement>
	{
		public double TranslationX { get; set; }

		public int MillisecondsDelay { get; set; }

		protected override void Invoke(VisualElement sender)
		{
			sender.Slide(TranslationX, false, 750, MillisecondsDelay);
		}
	}
}
