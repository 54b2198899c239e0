/*
 * Shows the devices whose measurements can be exported, fetched from an export service with the
 * session token, and opens a request page when an item is tapped. The isUpToDate flag decides
 * whether appearing reloads the list: it becomes true only after items are bound and is cleared
 * when the page disappears, so every return to the page fetches again.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models.ClientUserRequest;

namespace DalveTra.MeteoStation.Mobile.UI.Export;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class DeviceList : CommonContentPage
{
    private bool isUpToDate;

    public DeviceList()
    {
        InitializeComponent();

        list.ItemTemplate = new DataTemplate(typeof(ListItemTemplate));
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        if (!isUpToDate)
        {
            // The activity indicator stays on until the main-thread callback in PopulateListView
            // binds the items.
            container.IsActivityRunning = true;

            ETask.Run(PopulateListView);
        }
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        this.isUpToDate = false;
    }

    private async Task PopulateListView()
    {
        var service = new ExportService(TokenServiceHelper.SessionToken);
        var deviceMeasurementExports = await service.IndexDevices();

        // A single command instance is shared by every list item.
        var command = new Command<ListItem<DeviceMeasurementExportModel>>(this.OpenRequestPage);

        var items = new ObservableCollection<ListItem<DeviceMeasurementExportModel>>(deviceMeasurementExports.Select(x => new ListItem<DeviceMeasurementExportModel>(x, z => z.ID, z => z.ListItemTitle) { Command = command }));

        // Binding and flag updates are marshalled to the main thread because this method runs
        // through ETask.Run.
        MainThread.BeginInvokeOnMainThread
        (
            () =>
            {
                list.SetItemsSource(items);
                container.IsActivityRunning = false;
                this.isUpToDate = true;
            }
        );
    }

    private async void OpenRequestPage(ListItem<DeviceMeasurementExportModel> listItem)
    {
        // Taps on items without a model are ignored.
        if (listItem?.Item != null)
        {
            await Navigation.TPushAsync(new RequestPage(listItem.Item));
        }
    }
}
