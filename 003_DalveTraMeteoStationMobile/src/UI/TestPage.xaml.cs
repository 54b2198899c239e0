/*
 * A MAUI test page for the control named time: it passes the device's screen density to that
 * control, wires buttons to its randomize and marker-selection methods, and appends each event it
 * logs to a scrolling label.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using DalveTra.MeteoStation.Mobile.Platform;
using System;

namespace DalveTra.MeteoStation.Mobile.UI;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TestPage : ContentPage
{
    public TestPage()
    {
        // Must run before the constructor touches time, because the XAML-created named elements
        // are null until then.
        InitializeComponent();

        var data = DependencyService.Get<IDeviceInfoService>();

        var density = data.ScreenDensity;

        this.time.Density = density;
    }

    private void refresh_Clicked(object sender, EventArgs e)
    {
        time.Randomize();
    }

    private void reset_Clicked(object sender, EventArgs e)
    {
        lblLog.Text = string.Empty;
    }

    private void time_EventLogged(object sender, string e)
    {
        lblLog.Text += e + Environment.NewLine;
        // The scroll is started but not awaited.
        scrollLog.ScrollToAsync(lblLog, ScrollToPosition.End, animated: false);
    }

    private void btnArrowLeft_Clicked(object sender, EventArgs e)
    {
        this.time.SelectPreviousMarker();
    }

    private void btnArrowRight_Clicked(object sender, EventArgs e)
    {
        this.time.SelectNextMarker();
    }
    
    private void btnEdit_Clicked(object sender, EventArgs e)
    {
        this.timePicker.Focus();
    }
}
