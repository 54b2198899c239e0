/*
 * Shows one alarm group of a device and switches a shared container between an event history list
 * and an editable settings view. The constructor stores the device and group item, and assigning
 * GroupItem binds the mute button and refreshes the header. History loads whenever the page is
 * attached to a parent, and tab commands switch between history and settings. Each server call
 * goes through an AlarmService created per call and runs in the background via ETask.Run, with its
 * result applied on the main thread. The old sub-view is always detached before a new one is
 * shown.
 */
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Events;
using DalveTra.MeteoStation.Mobile.Models.Alarm;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Alarm;
using DalveTra.MeteoStation.Mobile.UI.Remote;
using DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Mobile.Resources;
using Settings = DalveTra.MeteoStation.Mobile.Models.Alarm.Settings;

namespace DalveTra.MeteoStation.Mobile.UI.Alarm
{
    using Common = DalveTra.MeteoStation.Localization.Text.Common;
    public partial class GroupPage : CommonContentPage
    {
        /// <summary>
        /// The current history list, rebuilt from scratch on every history load.
        /// </summary>
        private ListView listView;
        /// <summary>
        /// The current settings view, kept so RemoveSubView can unhook its Save and Reset handlers
        /// before it is replaced.
        /// </summary>
        private SettingsView settingsView;
        /// <summary>
        /// Backing field; UpdateModel and LoadHistory write to it directly, bypassing the setter's
        /// binding and header refresh.
        /// </summary>
        private GroupItemModel groupItem;

        public DeviceModel DeviceModel { get; protected set; }

        public GroupItemModel GroupItem
        {
            get => groupItem;
            // The value must be non-null, since its Image and Description are read straight away
            // to rebuild the header.
            private set
            {
                groupItem = value;
                btnMute.BindingContext = value;
                UpdateHeader(value.Image, value.Description);
            }
        }

        public GroupPage() => InitializeComponent();

        /// <summary>
        /// Chaining to this() runs InitializeComponent first, so header, btnRemote and btnMute
        /// exist before they are set here. The device must be non-null, but a null LastPosition
        /// just leaves the super-title empty.
        /// </summary>
        public GroupPage(DeviceModel device, GroupItemModel groupItem) : this()
        {
            DeviceModel = device;
            header.SuperTitle = DeviceModel.LastPosition?.Name;
            btnRemote.IsVisible = device.IsRemoteControlAllowed;
            GroupItem = groupItem;
        }

        private void UpdateHeader(string image, string description)
        {
            header.Description = description;
            header.ImageSource = Models.Alarm.Settings.GetImage(image);
        }

        /// <summary>
        /// Writes through the backing field, so the mute button's binding context stays on the same
        /// object and the header is refreshed explicitly instead.
        /// </summary>
        private void UpdateModel(bool isActive, bool isMuted, string image, string description)
        {
            groupItem.IsMuted = isMuted;
            groupItem.IsActive = isActive;
            groupItem.Image = Models.Alarm.Settings.GetImage(image);
            groupItem.Description = description;
            UpdateHeader(image, description);
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();

            // Parent is null when the page is removed from its container; loading only when it is
            // attached means history reloads on each attach.
            if (Parent == null)
            {
                return;
            }

            LoadHistory();
        }

        private async void btnMute_Clicked(object sender, EventArgs e)
        {
            // The state is captured before the prompt so the request sent matches the message the
            // user confirmed.
            var isMuted = GroupItem.IsMuted;
            var message = isMuted ? Common.AlarmUnmuteImmediatelyPrompt :
                                    Common.AlarmMuteUntilTomorrowPrompt +
                                    Environment.NewLine +
                                    Common.AlarmStateMuteDescription + ".";

            if (await DisplayAlert(string.Empty, message, Common.Yes, Common.No))
            {
                // The button is disabled while the mute or unmute request runs so it cannot be
                // toggled twice at once.
                btnMute.IsEnabled = false;

                using (var service = new AlarmService(TokenServiceHelper.SessionToken, DeviceModel.ID))
                {
                    var alarm = isMuted ? await service.Unmute(GroupItem.TriggerID) :
                                          await service.Mute(GroupItem.TriggerID);

                    // A null response leaves the item's mute state as it was.
                    if (alarm != null)
                    {
                        // The item shows as muted only if the returned alarm is still muted at the
                        // current UTC time. For example, if an unmute returns a MutedUntil already
                        // in the past, the else branch clears both fields.
                        if (alarm.IsMutedAsOf(DateTime.UtcNow))
                        {
                            GroupItem.IsMuted = alarm.MutedUntil.HasValue;
                            GroupItem.MutedUntil = alarm.MutedUntil?.DateTime;
                        }
                        else
                        {
                            GroupItem.IsMuted = false;
                            GroupItem.MutedUntil = null;
                        }
                    }
                }

                btnMute.IsEnabled = true;
            }
        }

        private void tabBar_Command(object sender, CommandEventArgs e)
        {
            // Any command parameter other than these two is ignored.
            switch (e.CommandParameter)
            {
                case "History":
                    LoadHistory();
                    break;
                case "Settings":
                    LoadSettings();
                    break;
            }
        }

        private void LoadHistory()
        {
            container.IsActivityRunning = true;

            // The pending flag is read and cleared on the UI thread before the background work
            // starts, so the cache is invalidated only once for that pending state.
            var isPending = groupItem.IsPendingAttendance;
            if (isPending)
            {
                groupItem.IsPendingAttendance = false;
            }

            ETask.Run(async () =>
            {
                using (var service = new AlarmService(TokenServiceHelper.SessionToken, DeviceModel.ID))
                {
                    if (isPending)
                    {
                        // Drops the cached index for this device so the history fetch that follows
                        // gets fresh data.
                        service.InvalidateIndexCache(service.DeviceID);
                    }
                    // ToArray materializes the results, so Count can size the model list and the
                    // conversion below applies to the same event objects that the models are built
                    // from.
                    ICollection<Web.Models.Alarm.Event> events = (await service.History(groupItem.TriggerID)).ToArray();
                    // Converts the events using the user's measurement units and the device's last
                    // calibration; its return value is not used.
                    new ConvertDataService(UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings)
                        .ConvertAlarmEvents(events, DeviceModel.LastCalibration);

                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        // The group item goes first as a header row, which matches SkipFirstItem
                        // and headerItemsCount: 1. For example, 3 events give a list of 4 models.
                        var models = new List<GroupItemModel>(events.Count + 1);
                        models.Add(groupItem);
                        models.AddRange(events.Select(x => new EventItemModel(x, UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings)
                        {
                            AggregationInterval = groupItem.AggregationInterval
                        }));

                        RemoveSubView();
                        listView = new ListView()
                        {
                            SkipFirstItem = true,
                        };
                        listView.UseFooter(AppResources.AlarmNoEventsRecorded, headerItemsCount: 1);
                        listView.ItemTemplate = new EventItemTemplateSelector();
                        // The alarm lookup holds only this group's trigger, built from the group
                        // item's current image, description, interval and actions.
                        listView.AlarmLookUp = new Dictionary<int, Web.Models.Alarm.Settings>()
                        {
                            {
                                groupItem.TriggerID,
                                new Web.Models.Alarm.Settings()
                                {
                                    Image = groupItem.Image,
                                    Name = groupItem.Description,
                                    AggregationInterval = groupItem.AggregationInterval,
                                    Actions = groupItem.Actions?.Select(x => x.ToModel())
                                }
                            }
                        };
                        // The device lookup is keyed by SerialHex and holds only this page's
                        // device.
                        listView.DeviceLookUp = new Dictionary<string, DeviceModel>()
                        {
                            { DeviceModel.SerialHex, DeviceModel }
                        };
                        listView.Events = models;
                        container.Content = listView;

                        container.IsActivityRunning = false;
                    });
                }
            });
        }

        private void LoadSettings()
        {
            // The lambda reads GroupItem when it runs on the background task, not when it is
            // created.
            Func<Task<Web.Models.Alarm.Settings>> task = async () =>
            {
                using (var service = new AlarmService(TokenServiceHelper.SessionToken, DeviceModel.ID))
                {
                    return await service.Get(GroupItem.TriggerID);
                }
            };

            RunSettingsTask(task);
        }

        private void SaveSettings(Models.Alarm.Settings settings)
        {
            Func<Task<Web.Models.Alarm.Settings>> task = async () =>
            {
                using (var service = new AlarmService(TokenServiceHelper.SessionToken, DeviceModel.ID))
                {
                    // Settings are converted to the web model inside the background task, just
                    // before the edit request is sent.
                    return await service.Edit(GroupItem.TriggerID, settings.ToModel());
                }
            };

            RunSettingsTask(task);
        }

        private void ResetSettings()
        {
            Func<Task<Web.Models.Alarm.Settings>> task = async () =>
            {
                using (var service = new AlarmService(TokenServiceHelper.SessionToken, DeviceModel.ID))
                {
                    return await service.Reset(GroupItem.TriggerID);
                }
            };

            RunSettingsTask(task);
        }

        /// <summary>
        /// Runner shared by load, save and reset. It shows the activity indicator, awaits the
        /// server call in the background, then rebuilds the settings view and hides the indicator
        /// on the main thread.
        /// </summary>
        private void RunSettingsTask(Func<Task<Web.Models.Alarm.Settings>> task)
        {
            container.IsActivityRunning = true;

            ETask.Run(async () =>
            {
                var result = await task();

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    ReloadSettingsView(result);
                    container.IsActivityRunning = false;
                });
            });
        }

        private void ReloadSettingsView(Web.Models.Alarm.Settings settings)
        {
            // A null result leaves the current content in place; the caller still hides the
            // activity indicator.
            if (settings != null)
            {
                RemoveSubView();

                var vm = new Models.Alarm.Settings(settings);

                // Missing dates get defaults: the start becomes today at local midnight.
                if (!vm.StartDate.HasValue)
                {
                    vm.StartDate = DateTime.Now.Date;
                }

                // A missing end date becomes exactly one year after the start, for example the
                // same calendar day of the next year.
                if (!vm.EndDate.HasValue)
                {
                    vm.EndDate = vm.StartDate.Value.AddYears(1);
                }

                settingsView = new SettingsView()
                {
                    Settings = vm
                };
                // These handlers are unhooked in RemoveSubView when the view is replaced.
                settingsView.Reset += SettingsView_Reset;
                settingsView.Save += SettingsView_Save;
                container.Content = settingsView;
                // Copies the server's state back into the group item, so the header, the mute
                // button and later history lists reflect the saved or reset settings.
                UpdateModel(vm.IsActive, vm.IsMuted, vm.Image, vm.Title);
            }
        }

        private async void SettingsView_Reset(object sender, EventArgs e)
        {
            // The reset runs only after the user confirms this prompt.
            if (await DisplayAlert(AppResources.ResetSettings,
                                   AppResources.AlarmResetPrompt + Environment.NewLine + AppResources.GenericConfirmPrompt,
                                    Common.Yes,
                                    Common.No))
            {
                ResetSettings();
            }
        }

        private void SettingsView_Save(object sender, EventArgs e)
        {
            // The settings are read from the view that raised Save, so they include the user's
            // edits.
            if (sender is SettingsView view)
            {
                var settings = view.Settings;
                SaveSettings(settings);
            }
        }

        /// <summary>
        /// Opens the remote control page for this device; the button is visible only when the
        /// device allows remote control.
        /// </summary>
        private async void btnRemote_Clicked(object sender, EventArgs e) =>
            await Navigation.TPushAsync(new ContainerPage(DeviceModel));

        private void RemoveSubView()
        {
            // Only the settings view has handlers to detach; clearing the content is enough for
            // the history list.
            if (settingsView != null)
            {
                settingsView.Save -= SettingsView_Save;
                settingsView.Reset -= SettingsView_Reset;
            }

            container.Content = null;
        }
    }
}
