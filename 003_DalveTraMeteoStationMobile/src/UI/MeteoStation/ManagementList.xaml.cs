/*
 * Shows the session user's own devices in a list and opens a configuration page for a tapped
 * device. Devices load in the background, and the list is filled on the main thread. The
 * isUpToDate flag is set only after the list is filled and is cleared when the page disappears, so
 * each return to the page reloads the list. A template selector gives alarm group items their own
 * template and leaves every other item to the measurement selector.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.UI.Measurement;
using DalveTra.MeteoStation.Web.Models;
using static DalveTra.MeteoStation.Mobile.Extensions.EListView;

namespace DalveTra.MeteoStation.Mobile.UI.MeteoStation;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ManagementList : CommonContentPage
{
    /// <summary>
    /// Set only once loading ends, so OnAppearing skips a second load while the page stays visible.
    /// </summary>
    private bool isUpToDate = false;

    public ManagementList()
    {
        InitializeComponent();

        msList.ItemTemplate = new DataTemplate(typeof(ListItemTemplate));
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        if (!isUpToDate)
        {
            container.IsActivityRunning = true;

            // The activity indicator stays on until PopulateListView's main-thread callback turns
            // it off.
            ETask.Run(this.PopulateListView);
        }
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        isUpToDate = false;
    }

    private async Task PopulateListView()
    {
        var devicesService = new DeviceSetupService(TokenServiceHelper.SessionToken);
        var devices = await devicesService.GetOwnDevices();

        // A single command instance is shared by every list item.
        var command = new Command<ListItem<DeviceModel>>(OpenConfigurationPage);

        var items = new ObservableCollection<ListItem<DeviceModel>>(devices.Select(x => new ListItem<DeviceModel>(x, z => z.ID, z => z.ListItemTitle) { Command = command }));

        // The loading work may run off the UI thread, so list and indicator changes are marshalled
        // back.
        MainThread.BeginInvokeOnMainThread(() =>
            {
                msList.SetItemsSource(items);

                container.IsActivityRunning = false;

                isUpToDate = true;
            });
    }

    private async void OpenConfigurationPage(ListItem<DeviceModel> listItem)
    {
        // Guards against a null item or null payload.
        if (listItem?.Item != null)
        {
            await this.Navigation.TPushAsync(new ConfigurationPage(listItem.Item.ID))!;
        }
    }
}

public class MeteostationDataTemplateSelector : MeasurementDataTemplateSelector
{
    protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
    {
        if (item != null && item is global::DalveTra.MeteoStation.Mobile.Models.Alarm.GroupItemModel)
        {
            // Created on first use and reused for later alarm group items.
            this.AlarmGroupItem = this.AlarmGroupItem ?? new DataTemplate(typeof(UI.Alarm.GroupItemTemplate));

            return this.AlarmGroupItem;
        }

        return base.OnSelectTemplate(item, container);
    }

    public DataTemplate AlarmGroupItem { get; private set; }
}
