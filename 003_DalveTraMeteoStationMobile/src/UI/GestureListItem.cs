using DalveTra.MeteoStation.Mobile.Models;

namespace DalveTra.MeteoStation.Mobile.UI;

/// <summary>
/// A list cell whose row takes gestures through a <see cref="GestureTrap"/>: a tap runs the item's
/// tap command, a long press its help command (items with context help). What the cell runs
/// (animations, handlers) is released by <see cref="CleanUp"/> when the cell leaves the screen.
/// </summary>
public class GestureListItem : ViewCell
{
    /// <summary>
    /// Wires the gestures of the cell's <see cref="GestureTrap"/>; call after InitializeComponent.
    /// </summary>
    protected void Initialize()
    {
        if (View is not GestureTrap trap)
        {
            return;
        }
        trap.GestureRecognizers.Add(new TapGestureRecognizer
        {
            Command = new Command(() =>
            {
                if (BindingContext is IContextHelp item && item.TapCommand?.CanExecute(item) == true)
                {
                    item.TapCommand.Execute(item);
                }
            }),
        });
        trap.GestureRecognizers.Add(new TapGestureRecognizer
        {
            NumberOfTapsRequired = 2,
            Command = new Command(() =>
            {
                if (BindingContext is IContextHelp item && item.HasHelp && item.HelpCommand?.CanExecute(item) == true)
                {
                    item.HelpCommand.Execute(item);
                }
            }),
        });
    }

    /// <summary>
    /// The row's help button: runs the item's help command.
    /// </summary>
    protected void btnHelp_Clicked(object sender, EventArgs e)
    {
        if (BindingContext is IContextHelp item && item.HelpCommand?.CanExecute(item) == true)
        {
            item.HelpCommand.Execute(item);
        }
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        CleanUp();
    }

    protected virtual void CleanUp()
    {
    }
}
