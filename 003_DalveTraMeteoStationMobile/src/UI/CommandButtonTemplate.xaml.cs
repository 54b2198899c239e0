/*
 * A Border subclass whose constructor only builds the content declared in its XAML.
 */
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;

namespace DalveTra.MeteoStation.Mobile.UI;

public partial class CommandButtonTemplate : Border
{
    public CommandButtonTemplate()
    {
        InitializeComponent();
    }
}
