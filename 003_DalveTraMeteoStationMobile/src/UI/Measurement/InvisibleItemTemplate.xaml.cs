/*
 * A list cell built from its XAML markup, with its default iOS background set to transparent so
 * the cell paints no fill of its own.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;
using DalveTra.MeteoStation.Mobile;

namespace DalveTra.MeteoStation.Mobile.UI.Measurement;

public partial class InvisibleItemTemplate : ViewCell
{
	public InvisibleItemTemplate()
	{
		InitializeComponent();

        On<iOS>().SetDefaultBackgroundColor(Colors.Transparent);
    }
}
