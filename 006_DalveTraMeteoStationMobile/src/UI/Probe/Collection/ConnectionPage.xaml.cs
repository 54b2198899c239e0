/*
 * Builds a connection step page that lists one item per measurement reader of a collector service
 * given as binding context. Each item shows its reader's permission, service and connection status
 * as an icon state. The next step is allowed once every reader reports ready. Setting the binding
 * context stores the service and rebuilds the items. Appearing refreshes the readers, and the step
 * lifecycle hooks attach and detach state-change handlers. Each state change maps its reader back
 * to its item, recomputes the icon and updates AllowNext.
 */
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Nitro.Services.Nitro;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Probe.Collection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConnectionPage : StepPage
    {
        /// <summary>
        /// Set only from the binding context; it stays null while the context is not an
        /// ICollectorService, and Subscribe and Unsubscribe then do nothing.
        /// </summary>
        private ICollectorService service;

        /// <summary>
        /// Reads through service, so it needs service to be set before use.
        /// </summary>
        public IEnumerable<IMeasurementReader> Readers => service.Readers;

        /// <summary>
        /// Pairs each reader with the item built for it, so the sender of a state-change event can
        /// be mapped back to its view.
        /// </summary>
        private IList<Tuple<IMeasurementReader, ConnectionItem>> connectionItems = new List<Tuple<IMeasurementReader, ConnectionItem>>();

        public ConnectionPage() : base(true, true)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chooses the item by the reader's runtime type: a PositionReader gets the GPS item and a
        /// TesterReader the Bluetooth item, each wired to its reader's default action; any other
        /// reader yields null.
        /// </summary>
        private static ConnectionItem CreateConnectionItem(IMeasurementReader reader)
        {
            if (reader is PositionReader)
                return new ConnectionItem { Symbol = "\uF124", Name = "GPS", Command = GetCommand(reader) };

            if (reader is TesterReader)
                return new ConnectionItem { Symbol = "\uF294", Name = "Bluetooth", Command = GetCommand(reader) };

            return null;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            service = BindingContext as ICollectorService;

            if (service != null)
            {
                // Clearing both the stack and the pairs together keeps them in step when the
                // context changes again.
                stack.Children.Clear();
                connectionItems.Clear();

                stack.Children.Add(new Label
                {
                    FontSize = 20,
                    Text = AppResources.CollectPrerequisitesConnect
                });

                // A service restart refreshes every reader the same way appearing does.
                service.Restarted += Service_Restarted;

                foreach (var reader in Readers)
                {
                    var item = CreateConnectionItem(reader);
                    // Entries are rebuilt for each context, so First matches the shown item.
                    connectionItems.Add(Tuple.Create(reader, item));
                    stack.Children.Add(item);
                }
            }
        }

        private void Service_Restarted(object sender, EventArgs e)
        {
            DoDefaultRefresh();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            DoDefaultRefresh();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        public override void InitializeOnAppearing()
        {
            base.InitializeOnAppearing();

            Subscribe();
        }

        public override void CleanUpOnDisappearing()
        {
            base.CleanUpOnDisappearing();

            Unsubscribe();
        }

        public void DoDefaultRefresh()
        {
            foreach (var reader in Readers)
            {
                // A reader with a known permission state, true or false, is refreshed on a worker
                // thread; one with a null permission state is refreshed on the main thread.
                if (reader.IsPermissionGranted != null)
                {
                    Task.Run(reader.DoDefaultRefresh);
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () => await reader.DoDefaultRefresh());
                }
            }
        }

        public void Subscribe()
        {
            if (service != null)
            {
                foreach (var reader in Readers)
                {
                    // Subscribe and Unsubscribe walk the same Readers, so handlers added on
                    // appearing are removed on disappearing.
                    reader.StateChanged += Reader_StateChanged;
                }
            }
        }

        public void Unsubscribe()
        {
            if (service != null)
            {
                foreach (var reader in Readers)
                {
                    reader.StateChanged -= Reader_StateChanged;
                }
            }
        }

        /// <summary>
        /// Each tap starts the reader's default action asynchronously; the command has no
        /// can-execute check.
        /// </summary>
        public static Command GetCommand(IMeasurementReader reader) => new Command(async () => await reader.DoDefaultAction());

        private async void Reader_StateChanged(object sender, EventArgs e)
        {
            var reader = sender as IMeasurementReader;

            // First throws when no stored pair holds the sender, for example when the sender is
            // not an IMeasurementReader.
            var item = connectionItems.First(x => x.Item1 == reader).Item2;

            await Reader_StateChanged(reader, item);
        }

        private async Task Reader_StateChanged(IMeasurementReader reader, ConnectionItem view)
        {
            // Checks run in order: no permission (false or null) gives Denied, then a disabled
            // service gives Disabled, then the connection state (Ok, Warning when disconnected). A
            // null IsConnected means Checking (connecting).
            var state =
                reader.IsPermissionGranted == true ?
                reader.IsServiceEnabled ?
                reader.IsConnected == true ? StateIconIndicator.StateType.Ok :
                reader.IsConnected == false ? StateIconIndicator.StateType.Warning : StateIconIndicator.StateType.Checking :
                StateIconIndicator.StateType.Disabled :
                StateIconIndicator.StateType.Denied;

            // bypass for iOS that does not support bluetooth
            if (Device.RuntimePlatform == Microsoft.Maui.Controls.Device.iOS)
            {
                // Example: on iOS, a reader with IsPermissionGranted false would be Denied but is
                // shown as NotAvailable instead.
                if (state == StateIconIndicator.StateType.Denied || state == StateIconIndicator.StateType.Disabled)
                    state = StateIconIndicator.StateType.NotAvailable;
            }

            view.State = state;

            // The usage hint is set only for the Bluetooth item on iOS, and only once it is
            // NotAvailable.
            if (Device.RuntimePlatform == Microsoft.Maui.Controls.Device.iOS && state == StateIconIndicator.StateType.NotAvailable && reader is TesterReader)
            {
                view.Hint = Localization.Text.Nitro.ConnectionItemUsageBluetooth;
            }

            // A null reader counts as not ready, so it keeps the step locked.
            var allowNext = Readers.All(x => x?.IsReady == true);

            // AllowNext is written only on a change; enabling waits 333 ms first, while disabling
            // happens at once.
            if (AllowNext != allowNext)
            {
                if (allowNext)
                    await Task.Delay(333);

                AllowNext = allowNext;
            }
        }
    }
}
