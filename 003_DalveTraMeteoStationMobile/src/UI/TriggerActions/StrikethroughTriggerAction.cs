/*
 * Trigger action that draws or erases a line by animating its layout width in an AbsoluteLayout
 * between 0 and MaxWidth. When erasing, it hides the element at the end.
 */
#nullable enable
namespace DalveTra.MeteoStation.Mobile.UI.TriggerActions;

public class StrikethroughTriggerAction : TriggerAction<VisualElement>
{
	public double MaxWidth { get; set; } = 1d;

	public bool MakeVisible { get; set; }

	protected override void Invoke(VisualElement sender)
	{
		var duration = (uint)(MakeVisible ? 500 : 300);
		// Left, Top and Height are captured once and kept on every frame.
		var bounds = AbsoluteLayout.GetLayoutBounds(sender);

		Action<double> callback = new Action<double>(d =>
		{
			if (MakeVisible)
			{
				AbsoluteLayout.SetLayoutBounds(sender, new Rect(
				   bounds.Left,
				   bounds.Top,
				   d,
				   bounds.Height));

				// The element appears on the first frame of drawing.
				if (!sender.IsVisible)
					sender.IsVisible = true;
			}
			else
			{
				AbsoluteLayout.SetLayoutBounds(sender, new Rect(
				   bounds.Left,
				   bounds.Top,
				   MaxWidth - d,
				   bounds.Height));
			}
		});

		sender.Animate(
			nameof(StrikethroughTriggerAction),
			callback,
			0,
			MaxWidth,
			16,
			duration,
			Easing.CubicOut,
			(d, b) => { if (!MakeVisible) { sender.IsVisible = false; } }
		);
	}
}
