using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.UI.Remote;

/// <summary>
/// The remote control of a station: its control panel, loaded when the page first appears and
/// polled while the page is shown; leaving the page for good stops the polling.
/// </summary>
public class ContainerPage : CommonContentPage
{
    private readonly ControlPanelRemoteWrapper panel;
    private bool isLoaded;

    public ContainerPage(DeviceModel device)
    {
        Title = device.LastPosition?.Name;
        panel = new ControlPanelRemoteWrapper
        {
            SerialHex = device.SerialHex,
        };
        Content = new ScrollView { Content = panel };
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        if (!isLoaded)
        {
            isLoaded = true;
            await panel.LoadInitialAsync();
        }
    }

    protected override void OnNavigatedFrom(NavigatedFromEventArgs args)
    {
        base.OnNavigatedFrom(args);
        if (!Navigation.NavigationStack.Contains(this))
        {
            panel.Dispose();
        }
    }
}
