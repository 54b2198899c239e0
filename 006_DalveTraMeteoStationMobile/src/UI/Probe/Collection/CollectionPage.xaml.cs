/*
 * Hosts one collection step: it picks a view that matches the kind of bound model, keeps a
 * current-location marker on the map up to date, and moves to the next step once collection is
 * complete. Changing the binding context rebuilds the hosted view. A probe model gets a nitro view
 * whose error flag and message drive the page's own. On appearing the page keeps the screen on and
 * hooks position and model events; on disappearing it unhooks them and stops the collector
 * service.
 */
using System;
using System.Collections.Specialized;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Models.NitroTester;
using DalveTra.MeteoStation.Mobile.Models.Probe;
using DalveTra.MeteoStation.Mobile.UI.Map;
using DalveTra.MeteoStation.Mobile.UI.Nitro.Probe.Collection;
using DalveTra.MeteoStation.Localization;
using Text = DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Nitro.Services.Nitro;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Probe.Collection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CollectionPage : StepPage
    {
        /// <summary>
        /// Starts at 180 units. The page uses this default at construction and in portrait;
        /// landscape layouts replace it with 60.
        /// </summary>
        public static BindableProperty MapHeightProperty = BindableProperty.Create(nameof(MapHeight), typeof(GridLength), typeof(CollectionPage), new GridLength(180), BindingMode.TwoWay);

        /// <summary>
        /// This view sits in collectorContainer and is rebuilt on every binding context change. Its
        /// runtime type decides which model callbacks are forwarded to it.
        /// </summary>
        private View collectionView;
        
        public GridLength MapHeight { get => (GridLength)GetValue(MapHeightProperty); set => SetValue(MapHeightProperty, value); }

        public IProbeCollectionViewModel Model => BindingContext as IProbeCollectionViewModel;

        /// <summary>
        /// This is null when no model is bound or the model has no service. Subscribe and
        /// Unsubscribe then skip every hook.
        /// </summary>
        private ICollectorService Service => Model?.CollectorService;

        public CollectionPage() : base(true,false)
        {
            InitializeComponent();
            MapHeight = (GridLength)MapHeightProperty.DefaultValue;
        }

        private double width;
        private double height;
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            
            // Non-positive sizes are ignored, so the map height stays as it is until a real size
            // arrives.
            if (width > 0 && height > 0)
            {
                // For example, 800 by 400 gives a 60-unit map, while 400 by 800 restores the 180
                // default.
                if (width > height)
                {
                    MapHeight = 60;
                }
                else
                {
                    MapHeight = (GridLength)MapHeightProperty.DefaultValue;
                }
            }
            
            this.width = width;
            this.height = height;
        }
        
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (Model != null)
            {
                // The old view is detached first, so a view bound to the previous model never
                // stays on screen.
                if (collectionView != null)
                {
                    collectorContainer.Content = null;
                    collectionView = null;
                }
                
                this.ApplyBindings();
                
                if (Model is ProbeCollectionViewModel)
                {
                    var model = Model as ProbeCollectionViewModel;
                    listView.BindingContext = model;
                    listView.ItemsSource = (Model as ProbeCollectionViewModel)?.Items;
                    
                    // The page's IsMessageError and Message follow the nitro view one way, so its
                    // status is shown by the page.
                    collectionView = new CollectionNitroView {BindingContext = model};
                    this.SetBinding(IsMessageErrorProperty,
                        new Binding(CollectionNitroView.IsMessageErrorProperty.PropertyName, BindingMode.OneWay,
                            source: collectionView));
                    this.SetBinding(MessageProperty,
                        new Binding(CollectionNitroView.MessageProperty.PropertyName, BindingMode.OneWay,
                            source: collectionView));
                }

                // If the model is neither type, collectionView stays null and the container is
                // left empty.
                if (Model is ManualProbeCollectionViewModel)
                {
                    var model = Model as ManualProbeCollectionViewModel;
                    
                    collectionView = new CollectionManualView {Message = Text.Nitro.PerformMeasurementLeafManualPrompt,BindingContext = model};
                }

                if (collectionView != null)
                {
                    collectorContainer.Content = collectionView;
                }
            }
        }

        public override void InitializeOnAppearing()
        {
            base.InitializeOnAppearing();

            // The screen stays awake while readings are collected; CleanUpOnDisappearing turns
            // this off again.
            DeviceDisplay.KeepScreenOn = true;
            
            Subscribe();
            
            // Places the marker right away instead of waiting for the first location change.
            UpdateCurrentLocationMarker();

            (collectionView as CollectionManualView)?.FocusInput();
        }

        public override void CleanUpOnDisappearing()
        {
            base.CleanUpOnDisappearing();

            DeviceDisplay.KeepScreenOn = false;
            
            Unsubscribe();
        }

        /// <summary>
        /// Each call adds the handlers again, so it must be balanced by Unsubscribe to avoid
        /// duplicate callbacks.
        /// </summary>
        private void Subscribe()
        {
            if (Service != null)
            {
                Service.PositionReader.LocationChanged += PositionReader_LocationChanged;
                
                if (Model != null)
                {
                    if (Model is ProbeCollectionViewModel)
                    {
                        var model = Model as ProbeCollectionViewModel;
                        
                        model.Subscribe();
                        if (model.Items != null)
                        {
                            model.Items.CollectionChanged += Items_CollectionChanged;
                        }

                        model.ReadingsReceived += Model_ReadingsReceived;
                    }
                    
                    Model.PropertyChanged += Model_PropertyChanged;
                }
            }
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            (collectionView as CollectionNitroView)?.OnModelPropertyChanged(sender, e);
            
            // Every property change has already been forwarded to the nitro view; only
            // IsCollectionComplete leads to navigation.
            if (e.PropertyName == nameof(Model.IsCollectionComplete))
            {
                if (Model.IsCollectionComplete)
                {
                    // Runs off the UI thread so the wait does not block it. A probe model waits
                    // 3000 ms and a manual model advances at once; navigation always returns to
                    // the main thread.
                    ETask.Run(async () =>
                    {
                        
                        // wait for service to discharge remaining readings
                        if (Model is ProbeCollectionViewModel)
                        {
                            await Task.Delay(3000);
                        }
                        
                        
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            InvokeNextDirectly();
                        });
                    });
                }
            }
        }

        private void Unsubscribe()
        {
            if (Service != null)
            {
                if (Service.PositionReader != null)
                {
                    Service.PositionReader.LocationChanged -= PositionReader_LocationChanged;
                }
                
                if (Model != null)
                {
                    if (Model is ProbeCollectionViewModel)
                    {
                        var model = Model as ProbeCollectionViewModel;
                        
                        model.Unsubscribe();
                        if (model.Items != null)
                        {
                            model.Items.CollectionChanged -= Items_CollectionChanged;
                        }

                        model.ReadingsReceived -= Model_ReadingsReceived;
                    }
                    
                    Model.PropertyChanged -= Model_PropertyChanged;
                }
                
                // The service is stopped whenever the page disappears, even when no model is
                // bound.
                Service.Stop();
            }
        }

        /// <summary>
        /// The event arguments are ignored; a fresh position is read each time, and a null result
        /// leaves the marker unchanged.
        /// </summary>
        private async void PositionReader_LocationChanged(object sender, EventArgs e)
        {
            if (Service.PositionReader != null)
            {
                var location = await Service.PositionReader.ReadAsync();
                if (location != null)
                {
                    Device.BeginInvokeOnMainThread(() => UpdateCurrentLocationMarker(location));
                }
            }
        }
        
        /// <summary>
        /// Update marker with current location
        /// </summary>
        private void UpdateCurrentLocationMarker()
        {
            // This is fire-and-forget: the read happens in the background, and the result is
            // posted to the main thread because the map must be changed there.
            Task.Run(async () => 
            {
                
                var position = await Service.PositionReader?.ReadAsync();
                if (position != null)
                {
                    Device.BeginInvokeOnMainThread(() => UpdateCurrentLocationMarker(position));
                }
            });
        }

        private void UpdateCurrentLocationMarker(TimestampedItem<PositionRecord> record)
        {
            // The reader's coordinates are converted to decimal for the location model.
            var location = new Web.Models.Location {Latitude = (decimal)record.Data.Latitude, Longitude = (decimal)record.Data.Longitude};
            // Only the last marker is checked. If it is not a CurrentLocationMarker, a new one is
            // added, and only that first addition adjusts the camera; later updates just move the
            // marker.
            var marker = map.Markers.LastOrDefault() as CurrentLocationMarker;
            if (marker == null)
            {
            	marker = new CurrentLocationMarker{Location = location, IsActive = true};
            	map.Markers.Add(marker);
                map.AutoAdjustCamera(false);
            }
            else
            {
                marker.Location = location;
            }
        }

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Readings reach only the nitro view; a manual view receives nothing here.
        /// </summary>
        private void Model_ReadingsReceived(object sender, System.Collections.Generic.IEnumerable<ProbeRecord> e)
        {
            (collectionView as CollectionNitroView)?.OnModelReadingsReceived(sender, e);
        }
    }
}
