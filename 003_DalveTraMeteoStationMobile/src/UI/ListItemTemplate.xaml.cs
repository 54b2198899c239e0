/*
 * A list row cell whose layout comes entirely from its XAML.
 */
namespace DalveTra.MeteoStation.Mobile.UI;

using Microsoft.Maui.Controls;

public partial class ListItemTemplate : ViewCell
{
    public ListItemTemplate()
    {
        InitializeComponent();
    }
}
