/*
 * Drives the time control for testing: construction passes it the device's screen density, buttons
 * call its randomize and marker-selection methods, and each event it logs is added to a scrolling
 * label.
 */
using DalveTra.MeteoStation.Mobile.Platform;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TestPage : ContentPage
    {
        public TestPage()
        {
            // This must come first, because it creates the named elements that the following lines
            // use.
            InitializeComponent();
            var density = DependencyService.Get<IDeviceInfoService>().ScreenDensity;
            time.Density = density;
        }

        void refresh_Clicked(object sender, EventArgs e)
        {
            time.Randomize();
        }

        void reset_Clicked(object sender, EventArgs e)
        {
            lblLog.Text = string.Empty;
        }

        void time_EventLogged(object sender, string e)
        {
            lblLog.Text += e + Environment.NewLine;
            // The scroll is not awaited, and with animation off it jumps to the end so the newest
            // entry shows.
            scrollLog.ScrollToAsync(lblLog, ScrollToPosition.End, false);
        }

        void btnArrowLeft_Clicked(object sender, EventArgs e)
        {
            time.SelectPreviousMarker();
        }

        void btnArrowRight_Clicked(object sender, EventArgs e)
        {
            time.SelectNextMarker();
        }

        void btnEdit_Clicked(object sender, EventArgs e)
        {
            timePicker.Focus();
        }
    }
}
