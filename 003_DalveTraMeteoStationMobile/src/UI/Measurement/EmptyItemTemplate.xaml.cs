/*
 * A MAUI list cell whose layout comes entirely from its XAML markup, compiled at build time.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace DalveTra.MeteoStation.Mobile.UI.Measurement;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class EmptyItemTemplate : ViewCell
{
    public EmptyItemTemplate()
    {
        // Builds the views declared in the paired XAML and assigns them to this cell.
        InitializeComponent();
    }
}
