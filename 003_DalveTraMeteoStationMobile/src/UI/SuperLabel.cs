namespace DalveTra.MeteoStation.Mobile.UI;

/// <summary>
/// A list label: plain <see cref="Label"/> styled from XAML.
/// </summary>
public class SuperLabel : Label
{
}
