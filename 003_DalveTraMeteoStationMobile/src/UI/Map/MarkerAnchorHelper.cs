/*
 * Extension methods that turn anchor flags into marker anchor fractions, starting from the centre
 * at 0.5.
 */
namespace DalveTra.MeteoStation.Mobile.UI.Map;

public static class MarkerAnchorHelper
{
	public static float GetU(this MarkerAnchor anchor)
	{
		// Left gives 0 and Right gives 1, while both flags together cancel back to 0.5.
		float u = defaultU;

		if (anchor.HasFlag(MarkerAnchor.Left))
		{
			u -= 0.5f;
		}

		if (anchor.HasFlag(MarkerAnchor.Right))
		{
			u += 0.5f;
		}

		return u;
	}

	public static float GetV(this MarkerAnchor anchor)
	{
		float v = defaultV;

		if (anchor.HasFlag(MarkerAnchor.Top))
		{
			v -= 0.5f;
		}

		if (anchor.HasFlag(MarkerAnchor.Bottom))
		{
			v += 0.5f;
		}

		return v;
	}

	private const float defaultU = 0.5f;
	private const float defaultV = 0.5f;
}
