/*
 * A grid that shows a message the user can dismiss by tapping it, which clears the text. On each
 * size allocation it stretches the middle column to fill whatever width the two outer columns
 * leave.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MessageBlock : Grid
{
    public MessageBlock()
    {
        InitializeComponent();
        // Bindings declared inside the control resolve against its own Text and IsError.
        BindingContext = this;

        var tapGestureRecognizer = new TapGestureRecognizer();
        tapGestureRecognizer.Tapped += Tapped;
        boxMessage.GestureRecognizers.Add(tapGestureRecognizer);

        Text = string.Empty;
    }

    private void Tapped(object sender, EventArgs e)
    {
        Text = string.Empty;
    }

    protected override void OnSizeAllocated(double width, double height)
    {
        base.OnSizeAllocated(width, height);

        if (width > 0 && ColumnDefinitions.Count > 2)
        {
            // For example, a width of 300 with outer columns of 40 and 60 leaves 200 for the
            // middle column.
            var col = width - ColumnDefinitions[0].Width.Value - ColumnDefinitions[2].Width.Value;
            // Assigning only on change avoids starting another layout pass on every allocation.
            if (ColumnDefinitions[1].Width.Value != col)
            {
                ColumnDefinitions[1].Width = col;
            }
        }
    }
}
