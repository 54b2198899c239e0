/*
 * Shows a filter panel bound to the assigned filter model and passes refresh button clicks on to
 * Refresh subscribers.
 */
#nullable disable
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using DalveTra.MeteoStation.Mobile.Models.Alarm;
using DalveTra.MeteoStation.Mobile.UI;

namespace DalveTra.MeteoStation.Mobile.UI.Alarm;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class EventFilter : Grid
{
    private EventFilterModel filter;
    public event EventHandler Refresh;

    public EventFilterModel Filter
    {
        get => filter;
        // Also sets BindingContext, so bindings follow the new model; null clears both.
        set { filter = value; BindingContext = value; }
    }

    public EventFilter() { InitializeComponent(); }
    /// <summary>
    /// Sender is the panel, not the button; nothing happens without subscribers.
    /// </summary>
    private void btnRefresh_Clicked(object sender, EventArgs e) => Refresh?.Invoke(this, e);
}
