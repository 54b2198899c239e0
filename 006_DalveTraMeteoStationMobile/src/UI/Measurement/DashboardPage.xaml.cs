/*
 * Shows a dashboard for either one weather device or one probe recommendation, with three tabs:
 * latest sensor measures, the daily forecast and agronomy statistics. The constructors map tab
 * names and tapped row types to commands, and attaching the page to a parent starts the sensor
 * load. Each loader does its work inside ETask.Run, then returns to the main thread to set the row
 * height and items source, clear the footer and stop the activity indicator. The sensor path picks
 * a data source in GetMeasurements, fills a fresh collection and then runs every refresh callback
 * with the result. The device, probe model, last probe summary and hidden messages are fields
 * shared by loading, tab switching and navigation, and a load may replace the device with the one
 * the server returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using DalveTra.MeteoStation.Localization;
using DalveTra.MeteoStation.Mobile.Converters;
using DalveTra.MeteoStation.Mobile.Events;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Models.CustomArgs;
using DalveTra.MeteoStation.Mobile.Models.Forecast;
using DalveTra.MeteoStation.Mobile.Models.Measurement;
using DalveTra.MeteoStation.Mobile.Models.Probe;
using DalveTra.MeteoStation.Mobile.Mvvm.ViewModels;
using DalveTra.MeteoStation.Mobile.Mvvm.Views;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Mobile.Schema;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.UI;
using DalveTra.MeteoStation.Mobile.UI.Forecast;
using DalveTra.MeteoStation.Mobile.UI.Nitro.Probe;
using DalveTra.MeteoStation.Mobile.UI.Probe;
using DalveTra.MeteoStation.Mobile.Utility;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Enum;
using DalveTra.MeteoStation.Web.Models.Nitro;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Measurement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardPage : CommonContentPage
    {
        /// <summary>
        /// Builds the three command tables before InitializeUI runs, because InitializeUI adds
        /// entries to two of them.
        /// </summary>
        public DashboardPage()
        {
            InitializeComponent();

            Title = nameof(DashboardPage);

            // Keys are UserView member names, and tabBar_Command looks up the tab button's command
            // parameter against them.
            tabBarCommands = new Dictionary<string, Command>
            {
                { nameof(UserView.SensorData), new Command(LoadSensorData) },
                { nameof(UserView.Forecast), new Command(LoadForecast) },
                { nameof(UserView.SectionAgronomy), new Command(LoadAgroStatistics) }
            };

            // Callbacks run after every sensor load with the latest result. RefreshHeader runs
            // first, and InitializeUI appends RefreshAdditionalUI after it.
            sensorDataRefreshCommands = new List<Command<StatusModel<DashboardModel>>>
            {
                new Command<StatusModel<DashboardModel>>(RefreshHeader)
            };

            // Keyed by the exact runtime type of the selected row, because lookup uses GetType().
            // A subclass row does not match its base type's entry. Each Command<T> binds to the
            // NavigateFor overload whose parameter type is T.
            dataListItemTappedCommands = new Dictionary<Type, Command>
            {
                {
                    typeof(MeasureModel),
                    new Command<MeasureModel>(NavigateFor)
                },
                {
                    typeof(DailyForecastModel),
                    new Command<DailyForecastModel>(NavigateFor)
                },
                {
                    typeof(AgroStatisticsItemModel),
                    new Command<AgroStatisticsItemModel>(NavigateFor)
                }
            };

            // Must stay after the dictionaries and list are created, since InitializeUI calls Add
            // on them.
            InitializeUI();

        }

        /// <summary>
        /// Chains to the parameterless constructor so the command tables exist before the device is
        /// stored. The title tolerates a missing device or position.
        /// </summary>
        public DashboardPage(DeviceModel deviceModel)
            : this()
        {
            device = deviceModel;
            lblTitle.Text = device?.LastPosition?.Name;
        }

        /// <summary>
        /// The model must not be null, because its Title is read directly. This path leaves device
        /// null until GetForProbe fills it from the probe summary.
        /// </summary>
        public DashboardPage(RecommendationListItemModel probeModel)
            : this()
        {
            this.probeModel = probeModel;
            lblTitle.Text = probeModel.Title;
        }

        /// <summary>
        /// Loads whenever the page is attached to a parent, so re-attaching reloads the sensor
        /// data. Detaching sets Parent to null, which skips the load.
        /// </summary>
        protected override void OnParentSet()
        {
            base.OnParentSet();

            if (Parent == null)
            {
                return;
            }

            LoadSensorData();
        }
        /// <summary>
        /// The activity flag is posted to the main thread because the call can come from a
        /// background context. The collection is filled completely before it becomes the
        /// ItemsSource.
        /// </summary>
        private void LoadSensorData()
        {
            Device.BeginInvokeOnMainThread(() => { container.IsActivityRunning = true; });

            ETask.Run(async () =>
            {
                CustomObservableCollection<IMeasureModel> collection = new CustomObservableCollection<IMeasureModel>();
                lastResult = await GetMeasurements(collection);

                // Sensor rows are 67 units tall and forecast rows 91. Each loader sets its own
                // height, because all tabs share one list.
                Device.BeginInvokeOnMainThread(() =>
                {
                    dataList.RowHeight = 67;
                    dataList.ItemsSource = collection;
                    dataList.Footer = null;
                    container.IsActivityRunning = false;
                });

                // Posted after the list update, so callbacks such as RefreshHeader see the new
                // result stored in lastResult.
                Device.BeginInvokeOnMainThread(() =>
                {
                    foreach (Command<StatusModel<DashboardModel>> command in sensorDataRefreshCommands)
                    {
                        command.Execute(lastResult);
                    }
                });
            });
        }

        /// <summary>
        /// Replaces all volumetric water content rows with two derived rows that use the value from
        /// the aggregation method matching the user's unit preference. If no row has that method,
        /// the measures stay as they were.
        /// </summary>
        private void ProcessMeasurements(DashboardModel dashboardModel)
        {
            // Cast<MeasureModel> requires every measure on the device path to be a MeasureModel
            // and throws otherwise.
            var measures = dashboardModel.Measures.Cast<MeasureModel>().ToList();

            var volumetricWaterContentMeasures = measures.Where(x => x.MeasureType == MeasureType.VolumetricWaterContent).ToArray();

            if (volumetricWaterContentMeasures.Any())
            {
                var isVwcPercent =
                    UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings
                        .VolumetricContentUnit == VolumetricContentUnit.VwcPercent;

                var aggregationMethod =
                    isVwcPercent
                        ? AggregationMethod.NitroOverlayPriorityConditions
                        : AggregationMethod.NitroOverlayPriorityPrecipitation;

                // A null value means no row uses the chosen aggregation method, and the
                // replacement below is skipped.
                var val =
                    volumetricWaterContentMeasures
                        .FirstOrDefault(x => x.AggregationMethod == aggregationMethod)
                        ?.Value;

                if (val != null)
                {
                    // The index is taken before removal. Everything before the first water content
                    // row survives, so the index still marks the same slot. For [Temp, VWC-a,
                    // VWC-b, Humidity], the index is 1 and removal leaves [Temp, Humidity].
                    // Inserting at 1 then gives [Temp, VWC, VWC+Precipitation, Humidity].
                    int index = measures.IndexOf(volumetricWaterContentMeasures.First());

                    // Remove existing volumetric water content measures
                    measures.RemoveAll(x => x.MeasureType == MeasureType.VolumetricWaterContent);

                    var vwcMeasures = new List<MeasureModel>(2);

                    // Both new rows use the unit the user prefers for water content. The rows also
                    // take calibrations from device, which GetMeasurements has just set from
                    // dashboardModel.Device.
                    var measureUnit = MeasureUnits.GetMeasureUnit(MeasureType.VolumetricWaterContent, UserPreferencesService.Instance.UserPreferences);

                    // Add volumetric water content measure
                    vwcMeasures.Add(new MeasureModel(
                        val.Value,
                        MeasureType.VolumetricWaterContent,
                        measureUnit,
                        null,
                        aggregationMethod,
                        null,
                        null,
                        device.LastCalibration));

                    // Add volumetric water content measure combined with precipitation
                    var text = 
                        $"{Text.Common.SoilWaterContent} + {Text.Common.Precipitation}";

                    // Same value and method as the first row, but labelled as combined and
                    // carrying a precipitation sensor identifier in CombineWithSensors.
                    vwcMeasures.Add(new MeasureModel(
                        val.Value,
                        MeasureType.VolumetricWaterContent,
                        measureUnit,
                        null,
                        aggregationMethod,
                        null,
                        text: text,
                        calibrations: device.LastCalibration)
                    {
                        CombineWithSensors = new[]
                        {
                            new SensorIdentifier(MeasureType.Precipitation)
                        }
                    });

                    // Insert 2 measures found at the correct position
                    if (index < 0 || index >= measures.Count)
                    {
                        // Appending covers the case where the first water content row was last.
                        // For [Temp, VWC], the index 1 equals the count of 1 after removal.
                        measures.AddRange(vwcMeasures);
                    }
                    else
                    {
                        measures.InsertRange(index, vwcMeasures);
                    }

                    dashboardModel.Measures = measures.ToArray();
                }
            }
        }

        /// <summary>
        /// Sets the activity flag directly, without posting to the main thread, so it expects to be
        /// called on the UI thread, as tab commands are. Without a device, the forecast list is
        /// empty.
        /// </summary>
        private void LoadForecast()
        {
            container.IsActivityRunning = true;

            ETask.Run(async () =>
            {
                using (var service = new ForecastService(TokenServiceHelper.SessionToken))
                {
                    ObservableCollection<MeasureInfoModel> collection;

                    if (device != null)
                    {
                        collection = await service.GetDaily(device.SerialHex);
                    }
                    else
                    {
                        collection = new ObservableCollection<MeasureInfoModel>();
                    }

                    // The device's time zone offset is taken from the first forecast entry, or
                    // zero when there are none. With an offset of +02:00 and a UTC time of 23:30,
                    // deviceNow is 01:30 on the next day. Entries dated before that day are
                    // dropped.
                    var deviceOffset =
                        collection.Any() ? collection.FirstOrDefault().Time.Offset : TimeSpan.Zero;

                    var deviceNow = DateTimeOffset.UtcNow.ToOffset(deviceOffset);
                    var deviceToday = deviceNow.Date;

                    // Keeps entries from the device's current day onward and turns each one into a
                    // DailyForecastModel holding that entry's measures.
                    var result = collection
                        ?.Where(x => x.Time.Date >= deviceToday)
                        .Select(x => new DailyForecastModel
                        {
                            Time = x.Time,
                            Measures = MeasureModel.FromMeasureInfoModel(x).ToArray()
                        })
                        .ToList();

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        dataList.RowHeight = 91;
                        dataList.SetItemsSource(result);
                        dataList.Footer = null;
                        container.IsActivityRunning = false;
                    });
                }
            });
        }

        /// <summary>
        /// Shows agronomy statistics for the device. Without a device, null is passed on to the
        /// conversion and to AgroStatisticsItemModel.Create.
        /// </summary>
        private void LoadAgroStatistics()
        {
            container.IsActivityRunning = true;

            ETask.Run(async () =>
            {
                AgroStatistics agroStatistics;

                using (var service = new MeteoStationService(TokenServiceHelper.SessionToken))
                {
                    if (device != null)
                    {
                        agroStatistics = await service.GetAgroStatisticsSince(device);
                    }
                    else
                    {
                        agroStatistics = null;
                    }

                    // Converts the statistics to the user's measurement units. The call's return
                    // value is not used, so rows are built from the object that was passed in.
                    new ConvertDataService(UserPreferencesService.Instance.UserPreferences
                            .MeasureUnitSettings)
                        .ConvertFieldStatistics(agroStatistics);

                    var items =
                        AgroStatisticsItemModel.Create(agroStatistics)
                            .ToArray();

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        dataList.RowHeight = 67;
                        dataList.SetItemsSource(items);
                        dataList.Footer = null;
                        container.IsActivityRunning = false;
                    });
                }
            });
        }

        /// <summary>
        /// Only the sensor data tab skips the suspension check. Other tabs are checked against the
        /// exact command instance stored for SensorData. Unknown parameters do nothing.
        /// </summary>
        private async void tabBar_Command(object sender, CommandEventArgs e)
        {
            if (tabBarCommands.TryGetValue(e.CommandParameter, out Command command) == true)
            {
                if (command != tabBarCommands[nameof(UserView.SensorData)])
                {
                    if (await IsFeatureSuspended())
                    {
                        return;
                    }                    
                }

                command.Execute(null);
            }
        }

        /// <summary>
        /// Every row type that has a tap command is blocked while the device is suspended,
        /// including info rows.
        /// </summary>
        private async void dataList_ItemTapped(object sender, CommandEventArgs e)
        {
            if (dataListItemTappedCommands.TryGetValue(dataList.SelectedItem?.GetType(), out Command command) == true)
            {
                if (await IsFeatureSuspended())
                {
                    return;
                }

                command.Execute(dataList.SelectedItem);
            }
        }

        /// <summary>
        /// Returns true and shows the expired-subscription alert when the device is suspended.
        /// Returns false when no device is set or it is not suspended.
        /// </summary>
        private async Task<bool> IsFeatureSuspended()
        {
            var deviceSuspended = device?.IsSuspended == true;

            if (deviceSuspended)
            {
                // Switches back to the first tab one second later, so the tab bar leaves the
                // blocked tab it just moved to. This runs alongside the alert rather than after
                // it.
                ETask.Run(async () =>
                {
                    await Task.Delay(1000);
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        tabBar.SwitchTo(tabBar.Children.First());
                    });
                });

                // A null IsOwned counts as not owned, which selects the recipient message.
                var message = device.IsOwned == true
                    ? AppResources.DeviceSubscriptionExpiredOwnerMessage
                    : AppResources.DeviceSubscriptionExpiredRecipientMessage;

                // DisplayAlert returns true when the contact button, the accept button, is
                // pressed. That opens the contact sheet prefilled with the device's support
                // details and position name.
                var result = await DisplayAlert(null, message, AppResources.ContactUsPrompt, AppResources.OK);

                if (result)
                {
                    await this.DisplayContactSheet(device?.SupportPhone, device?.SupportEmail, device.LastPosition?.Name, message);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Chooses a data source, fills target with its measures and wraps the model in a
        /// StatusModel. Only the case with neither a probe nor a device sets Success to false. The
        /// other paths set only Data.
        /// </summary>
        private async Task<StatusModel<DashboardModel>> GetMeasurements(CustomObservableCollection<IMeasureModel> target)
        {
            DashboardModel dashboardModel = null;

            if (probeModel != null)
            {
                // A recommendation that has a request ID but no recommendation ID is still
                // pending, so the cached request is shown. Offline probes fall back to the cache,
                // and online probes go through GetForProbe.
                if (!probeModel.Recommendation.ID.HasValue && !string.IsNullOrWhiteSpace(probeModel.Recommendation.RequestID))
                {
                    dashboardModel = await GetForPendingRecommendation();
                }
                else if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    dashboardModel = await GetForProbeOffline();
                }
                else
                {
                    dashboardModel = await GetForProbe(target);
                }
            }
            else if (device != null)
            {
                using (var service = new MeteoStationService(TokenServiceHelper.SessionToken))
                {
                    dashboardModel = 
                        (await service.GetLatestMeasures(device.ID))
                        .Data;

                    if (dashboardModel != null)
                    {
                        // The device field is replaced with the server's copy before the water
                        // content rows are rebuilt, and ProcessMeasurements reads its
                        // calibrations.
                        device = dashboardModel.Device;
                        ProcessMeasurements(dashboardModel);
                    }
                }
            }
            else
            {
                return new StatusModel<DashboardModel>
                {
                    Success = false
                };
            }

            // A null model or null measures leave target empty, which clears the list.
            if (dashboardModel?.Measures != null)
            {
                target.AddRange(dashboardModel.Measures);
            }

            return new StatusModel<DashboardModel>
            {
                Data = dashboardModel
            };
        }

        /// <summary>
        /// Builds a one-row dashboard from the cached request of a pending recommendation.
        /// </summary>
        private async Task<DashboardModel> GetForPendingRecommendation()
        {
            using (var service = new NitroCacheService(TokenServiceHelper.SessionToken))
            {
                var request = await service.GetRequest(probeModel.Recommendation.RequestID);

                var model = ProbeMeasureModel.FromRequest(request);

                IEnumerable<IMeasureModel> measures = Enumerable.Repeat(model, 1);

                return new DashboardModel
                {
                    Measures = measures.ToArray()
                };
            }
        }

        /// <summary>
        /// Returns a dashboard with no measures unless the field and recommendation both have IDs
        /// and the cache holds that recommendation. In that case the dashboard has a single probe
        /// row.
        /// </summary>
        private async Task<DashboardModel> GetForProbeOffline()
        {
            using (var service = new NitroCacheService(TokenServiceHelper.SessionToken))
            {
                DashboardModel dashboardModel = new DashboardModel();

                if (probeModel.Field.ID.HasValue)
                {
                    if (probeModel.Recommendation.ID.HasValue)
                    {
                        var model =
                            await service.GetRecommendation(probeModel.Field.ID.Value,
                                probeModel.Recommendation.ID.Value);

                        if (model.Data != null)
                        {
                            IEnumerable<ProbeMeasureModel> asEnumerable =
                                Enumerable.Repeat(ProbeMeasureModel.FromRecommendation(model.Data), 1);
                            IEnumerable<IMeasureModel> measures = asEnumerable.Cast<IMeasureModel>();

                            dashboardModel.Measures = measures.ToArray();
                        }

                    }

                }

                return dashboardModel;
            }
        }


        /// <summary>
        /// Rows are ordered as probe measures, unhidden messages, then nitrogen uptake conditions,
        /// followed by the device's latest measures. The summary is kept in lastSummary for chart
        /// navigation. Device measures loaded here do not pass through ProcessMeasurements.
        /// </summary>
        private async Task<DashboardModel> GetForProbe(CustomObservableCollection<IMeasureModel> target)
        {
            DashboardModel dashboardModel = new DashboardModel();

            using (var service = new NitroProbeService(TokenServiceHelper.SessionToken))
            {
                lastSummary = await service.Get(probeModel.ID);

                if (lastSummary.Data != null)
                {
                    // A device given to the constructor is kept. Otherwise the probe's device
                    // becomes the page device, which enables chart navigation.
                    if (device == null)
                    {
                        device = lastSummary?.Data?.Device;
                    }

                    if (lastSummary?.Data?.Device != null)
                    {
                        using (var ms = new MeteoStationService(TokenServiceHelper.SessionToken))
                        {
                            // Falls back to an empty model so the concatenation below always has a
                            // target.
                            dashboardModel = (await ms.GetLatestMeasures(lastSummary.Data.Device.ID)).Data ?? new DashboardModel();
                        }
                    }

                    var allRows = new List<IMeasureModel>();

                    var probeMeasures =
                        ProbeMeasureModel.FromHistory(lastSummary.Data, probeModel.AsOf, CanNavigateToChart, false).ToList();
                    allRows.AddRange(probeMeasures);

                    if (lastSummary.Data.Messages != null)
                    {
                        using (var attendanceService = new MessageAttendanceService(TokenServiceHelper.SessionToken))
                        {
                            // Cleared on each load so hidden messages from an earlier load do not
                            // pile up.
                            attendedMessages.Clear();

                            foreach (var message in lastSummary.Data.Messages)
                            {
                                // Hidden state is stored per message type, summary ID and device
                                // ID. Two messages of the same type on the same probe and device
                                // share one key.
                                string key = $"{message.Type}-{lastSummary.Data.ID}-{lastSummary.Data.Device?.ID}";

                                InfoMeasureModel item =
                                    new InfoMeasureModel(
                                        message.Level,
                                        message.Timestamp?.DateTime,
                                        message.Message);

                                item.Key = key;
                                item.IsEnabled = true;

                                // Tapping a message fades it out over 500 ms, using its text as
                                // the animation name. When the animation finishes, whether or not
                                // it was cancelled, the message moves to the hidden list, leaves
                                // the displayed collection and is stored as attended. InfoCommand
                                // is then rebuilt.
                                item.Command = new Command(() =>
                                {
                                    new Animation(x => item.Opacity = x, 1, 0, easing: Easing.CubicOut)
                                        .Commit(this, item.Text, length: 500, finished: async (x, cancelled) =>
                                        {
                                            attendedMessages.Add(item);
                                            target.Remove(item);

                                            using (var tapAttendanceService = new MessageAttendanceService(TokenServiceHelper.SessionToken))
                                            {
                                                await tapAttendanceService.Set(item.Key, true);
                                            }
                                            UpdateInfoCommand(target);
                                        });
                                });

                                // Messages already marked attended are kept aside for InfoCommand
                                // instead of being shown.
                                if (await attendanceService.IsAttended(item.Key))
                                {
                                    attendedMessages.Add(item);
                                }
                                else
                                {
                                    allRows.Add(item);
                                }
                            }

                            // Runs once after all messages are sorted, so InfoCommand is set only
                            // when at least one message is hidden.
                            UpdateInfoCommand(target);
                        }
                    }

                    var nitrogenUptakeConditions = ConditionMeasureModel.FromHistory(lastSummary.Data, Text.Nitro.NitrogenUptakeConditions).ToList();
                    allRows.AddRange(nitrogenUptakeConditions);

                    if (dashboardModel.Measures != null)
                    {
                        dashboardModel.Measures = allRows.Concat(dashboardModel.Measures).ToArray();
                    }
                    else
                    {
                        dashboardModel.Measures = allRows.ToArray();
                    }
                }
            }

            return dashboardModel;
        }

        /// <summary>
        /// Sets InfoCommand to restore hidden messages, or to null when none are hidden. On the
        /// sensor tab, each message is inserted at position 1 and marked unattended. Because each
        /// insert goes to the same slot, hidden A then B ends up as [row0, B, A, ...]. On other
        /// tabs, each message is only shown in an alert and stays hidden.
        /// </summary>
        private void UpdateInfoCommand(CustomObservableCollection<IMeasureModel> target)
        {
            if (attendedMessages.Any())
            {
                InfoCommand = new Command(async () =>
                {
                    var tabSelected = (tabBar.SelectedButton as Button)?.CommandParameter?.ToString() == nameof(UserView.SensorData);

                    using (var attendanceService = new MessageAttendanceService(TokenServiceHelper.SessionToken))
                    {
                        foreach (InfoMeasureModel item in attendedMessages)
                        {
                            // Restores full opacity, since the dismiss animation left the message
                            // at 0.
                            item.Opacity = 1;

                            if (tabSelected)
                            {
                                target.Insert(1, item);
                                await attendanceService.Set(item.Key, false);
                            }
                            else
                            {
                                await DisplayAlert(string.Empty, item.Text, AppResources.OK);
                            }
                        }

                    }

                    // Only a restore on the sensor tab empties the hidden list. The recursive call
                    // then sets InfoCommand to null.
                    if (tabSelected)
                    {
                        attendedMessages.Clear();
                        UpdateInfoCommand(target);
                    }
                });
            }
            else
            {
                InfoCommand = null;
            }
        }

        private async void NavigateFor(ConditionMeasureModel item)
        {
            await NavigateToChart(item);
        }

        /// <summary>
        /// Rows tied to a pending request never open a chart. Offline, a prompt asks the user to
        /// connect, and online nothing happens.
        /// </summary>
        private async void NavigateFor(ProbeMeasureModel item)
        {
            if (item?.Request != null)
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await DisplayAlert(null, Text.Nitro.RecommendationConnectPrompt, AppResources.OK);
                }
            }
            else
            {
                await NavigateToChart(item);
            }
        }

        /// <summary>
        /// Opens the nitrogen chart when a device is known, otherwise it only clears the selection.
        /// Business years are sorted by key and mapped from year ID to key text, and the last entry
        /// becomes the preselected state. FieldID reads probeModel, so this path is for probe
        /// pages.
        /// </summary>
        private async Task NavigateToChart(IMeasureModel item)
        {
            if (CanNavigateToChart)
            {
                var availableStates = lastSummary?.Data?.BusinessYears?.OrderBy(x => x.Key)?.ToDictionary(x => x.Value.ID?.ToString(), x => x.Key.ToString());

                var lastStateKey = availableStates?.Any() == true ? availableStates.Last().Key : null;

                var page =
                    new NitrogenUptakeConditionChartPage(
                        device,
                        item,
                        availableStates,
                        lastStateKey)
                    {
                        FieldID = probeModel.Field.ID.ToString(),
                        FieldStateID = lastStateKey
                    };

                // Appends the probe title on a new line after the description the chart page sets
                // itself.
                page.Description = $"{page.Description}{Environment.NewLine}{probeModel.Title}";

                await Navigation.TPushAsync(page);
            }
            else
            {
                DeselectItem(item);
            }
        }

        /// <summary>
        /// The parameter is ignored. It exists so the method fits Command&lt;InfoMeasureModel&gt;,
        /// which means tapping an info row only clears the selection.
        /// </summary>
        private async void DeselectItem(IMeasureModel item = null)
        {
            dataList.SelectedItem = null;
        }

        private async void NavigateFor(MeasureModel item)
        {
            // Plain sensor rows open the sensor chart for that measure on the current device.
            await Navigation.TPushAsync(new SensorDataChartPage(device, item));
        }

        private async void NavigateFor(DailyForecastModel item)
        {
            // Opens the hourly forecast for the tapped day's date.
            var page =
                new HourlyForecastPage(device, item.Time.Date);

            await Navigation.TPushAsync(page);
        }

        private async void NavigateFor(AgroStatisticsItemModel item)
        {
            // The value 0 is not used for display. The row only carries its measure type and unit,
            // and the chart also receives the row's aggregation interval.
            var measureModel = new MeasureModel(0, item.MeasureType, item.MeasureUnit);
            await Navigation.TPushAsync(new SensorDataChartPage(device, measureModel, item.AggregationInterval));
        }

        #region Properties

        /// <summary>
        /// Identifies the <see cref="InfoCommand"/> bindable property.
        /// </summary>
        public static BindableProperty InfoCommandProperty =
            BindableProperty.Create(
                nameof(InfoCommand),
                typeof(Command),
                typeof(DashboardPage),
                default(Command),
                defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Gets or sets the info command.
        /// </summary>
        /// <value>The info command.</value>
        public Command InfoCommand
        {
            get => (Command)GetValue(InfoCommandProperty);
            set => SetValue(InfoCommandProperty, value);
        }
        #endregion Properties

        #region UI
        /// <summary>
        /// Installs the probe template selector and registers the refresh callback and tap handlers
        /// for probe, condition and info rows.
        /// </summary>
        private void InitializeUI()
        {
            dataList.ItemTemplate = new ProbeDataTemplateSelector();
            sensorDataRefreshCommands.Add(new Command<StatusModel<DashboardModel>>(RefreshAdditionalUI));
            dataListItemTappedCommands.Add(
                typeof(ProbeMeasureModel),
                new Command<ProbeMeasureModel>(NavigateFor));
            dataListItemTappedCommands.Add(
                typeof(ConditionMeasureModel),
                new Command<ConditionMeasureModel>(NavigateFor));
            dataListItemTappedCommands.Add(
                typeof(InfoMeasureModel),
                new Command<InfoMeasureModel>(DeselectItem));
        }

        private void RefreshAdditionalUI(StatusModel<DashboardModel> x)
        {

        }

        /// <summary>
        /// True once a device is known, including one taken from the probe summary.
        /// </summary>
        private bool CanNavigateToChart => device != null;
        #endregion

        /// <summary>
        /// A result without data leaves the previous timestamp text in place.
        /// </summary>
        private void RefreshHeader(StatusModel<DashboardModel> x)
        {
            if (x.Data != null)
            {
                lblDateTime.Text = GetTimestampText(x.Data);
            }
        }

        /// <summary>
        /// Returns the clock time only, or the date then time when the reading is more than 12
        /// hours old. For a reading 14 hours old, the text is the short date, a space and the short
        /// time. Returns null when there is no time. The clock values come from the timestamp's own
        /// offset.
        /// </summary>
        private string GetTimestampText(DashboardModel x)
        {
            if (x.Time != null)
            {
                DateTimeOffset value = x.Time.Value;

                string result = string.Empty;

                bool isOverDue = value.UtcDateTime.AddHours(12) < DateTimeOffset.UtcNow;

                if (isOverDue)
                {
                    result = $"{DateConverter.Convert(value.DateTime, "d")} ";

                }

                result += $"{DateConverter.Convert(value.DateTime, "t")}";

                return result;
            }

            return null;
        }

        #region Fields

        /// <summary>
        /// Tab parameter to load command. Only SensorData bypasses the suspension check.
        /// </summary>
        private readonly Dictionary<string, Command> tabBarCommands;
        /// <summary>
        /// Exact row type to navigation command. The constructor adds three entries and
        /// InitializeUI adds three more.
        /// </summary>
        private readonly Dictionary<Type, Command> dataListItemTappedCommands;
        /// <summary>
        /// Run in order after each sensor load with lastResult.
        /// </summary>
        private IList<Command<StatusModel<DashboardModel>>> sensorDataRefreshCommands;

        /// <summary>
        /// Set only by the recommendation constructor. When it is non-null, GetMeasurements takes
        /// the probe paths.
        /// </summary>
        private RecommendationListItemModel probeModel;
        /// <summary>
        /// Latest probe summary from GetForProbe. It supplies the business years for chart
        /// navigation.
        /// </summary>
        private StatusModel<FieldProbeSummary> lastSummary;
        /// <summary>
        /// May come from the constructor, from GetForProbe, or from the latest measures, which
        /// replace it on every device load.
        /// </summary>
        private DeviceModel device;
        private StatusModel<DashboardModel> lastResult;
        /// <summary>
        /// Messages the user has dismissed or that were already attended. They are shown again
        /// through InfoCommand.
        /// </summary>
        private List<InfoMeasureModel> attendedMessages = new List<InfoMeasureModel>();
        #endregion

    }
}
