/*
 * Shows a device's transmission diagnostics: assigning Device fills the page header, and attaching
 * the page to a parent starts LoadHistory. LoadHistory calls the status service on a background
 * task, then on the main thread stores the response as the binding context and fills the list with
 * summary events followed by RSSI entries. Because the list mixes item types,
 * TransmissionListItemTemplateSelector picks a template from each item's runtime type. Device must
 * be set before the page gets its parent, or nothing is loaded.
 */
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;
using Microsoft.Maui.Controls.Xaml;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Alarm;
using DalveTra.MeteoStation.Web.Models.Diagnostics;
using ListViewCachingStrategy = Microsoft.Maui.Controls.ListViewCachingStrategy;
using SeparatorStyle = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.SeparatorStyle;
using SeparatorVisibility = Microsoft.Maui.Controls.SeparatorVisibility;

namespace DalveTra.MeteoStation.Mobile.UI.MeteoStation.Status
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Transmission : CommonContentPage
    {
        private DeviceConfigurationSummary device;

        public DeviceConfigurationSummary Device
        {
            get { return device; }
            set
            {
                device = value;

                // The title falls back from location name to ownership name to serial number,
                // taking the first one that is not null.
                this.header.SuperTitle = device.LocationName ?? device.DeviceOwnershipName ?? device.SerialNumber;
                this.header.Description = Localization.Text.Common.DeviceStateRSSI;
                if (device.Network?.ConnectionType != null) {
                    // The resource key is "NetworkConnectionType" followed by the enum member's
                    // name, so each connection type needs its own matching entry in the common
                    // text resources.
                    var localizedValue = Localization.Text.Common.ResourceManager.GetString("NetworkConnectionType" + device.Network.ConnectionType.ToString());
                    this.header.Description = Localization.Text.Common.DeviceStateRSSI + " (" + localizedValue + ")";
                }
            }
        }

        /// <summary>
        /// Hides the base Model and keeps the value in BindingContext so XAML bindings see it. The
        /// getter returns null when the binding context is some other type.
        /// </summary>
        public new DalveTra.MeteoStation.Web.Models.Diagnostics.Transmission Model
        {
            get => this.BindingContext as DalveTra.MeteoStation.Web.Models.Diagnostics.Transmission;
            set => this.BindingContext = value;
        }

        public Transmission()
        {
            InitializeComponent();
            this.listView.ItemTemplate = new TransmissionListItemTemplateSelector();
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();

            // OnParentSet also runs when the page is removed, and the parent is then null. In that
            // case there is nothing to load.
            if (this.Parent == null)
            {
                return;
            }

            LoadHistory();
        }

        private void LoadHistory()
        {
            if (this.Device == null)
            {
                return;
            }

            // The spinner is switched off on the main thread later, whether the call succeeds or
            // fails.
            this.container.IsActivityRunning = true;
            ETask.Run(async () =>
            {
                using var service = new Services.StatusService(TokenServiceHelper.SessionToken);
                StatusModel<DalveTra.MeteoStation.Web.Models.Diagnostics.Transmission> result = await service.Transmission(Device.DeviceID);

                // The service call finishes off the UI thread, so every change to controls is
                // marshalled back to the main thread here.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    this.container.IsActivityRunning = false;
                    // Summaries are added before RSSI entries, which fixes their display order in
                    // the list.
                    IList<object> items = new List<object>();

                    if (result.Success)
                    {
                        this.Model = result.Data;

                        if (result.Data?.Summaries != null)
                        {
                            foreach (var item in result.Data.Summaries)
                                items.Add(item);
                        }

                        if (result.Data?.RSSI != null)
                        {
                            foreach (var item in result.Data.RSSI)
                            {
                                // Every RSSI entry gets the response's MaxQuality as its Capacity,
                                // so all entries share one maximum.
                                item.Value.Capacity = result.Data.MaxQuality;
                                items.Add(item);
                            }
                        }
                        this.listView.ItemsSource = items;
                    }
                    else
                    {
                        // On failure the list is emptied, but Model keeps any earlier value.
                        this.listView.ItemsSource = null;
                    }
                });
            });
        }
    }

    /// <summary>
    /// Selects the correct Template for each item of a list 
    /// </summary>
    public class TransmissionListItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate RSSI { get; private set; }

        public DataTemplate Summary { get; private set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // RSSI entries arrive as dictionary pairs keyed by timestamp. Any item that is neither
            // such a pair nor a BasicEvent gets no template.
            if (item is KeyValuePair<DateTimeOffset, DalveTra.MeteoStation.Web.Models.Diagnostics.Transmission.Rssi>)
            {
                // This scope initializes the variable when is first used
                if (this.RSSI == null)
                {
                    // Each template is built on first use and then reused for later items of the
                    // same kind.
                    this.RSSI = new DataTemplate(typeof(RSSITemplate));
                }

                return this.RSSI;
            }

            if (item is BasicEvent)
            {
                if (this.Summary == null)
                {
                    this.Summary = new DataTemplate(typeof(SummaryItemTemplate));
                }

                return Summary;
            }
            return null;
        }
    }
}
