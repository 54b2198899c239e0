/*
 * Shows a tracked device's path on a map, keeps it current by polling a tracking service, and lets
 * the user extend or stop tracking. The map's MapReady event starts the first refresh.
 * RefreshAndReschedule then chains refreshes through one-shot timers for as long as keepRefreshing
 * stays true. Refresh fetches only data newer than lastUpdate and merges it into summary. If the
 * alarm state changes, Refresh discards everything and reloads from scratch. Leaving the page ends
 * the chain at its next cycle, and OnAppearing restarts it through the shared refreshStopped flag
 * under refreshLock.
 */
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls.Xaml;
using DalveTra.MeteoStation.Mobile.Converters;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.UI.Map;
using DalveTra.MeteoStation.Web.Models;
using System.Text;

namespace DalveTra.MeteoStation.Mobile.UI.MeteoStation.Track;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TrackPathPage : CommonContentPage
{
    /// <summary>
    /// Set by StartObserving and StopObserving, and read under refreshLock after each refresh to
    /// decide whether another refresh is scheduled.
    /// </summary>
    private bool keepRefreshing;
    private int deviceID;
    /// <summary>
    /// One second past the newest received point's timestamp, passed to GetDeviceStatus so later
    /// calls ask only for newer data; it is cleared to null on reset.
    /// </summary>
    private DateTimeOffset? lastUpdate;
    /// <summary>
    /// State accumulated across incremental refreshes; it stays null until the first non-null
    /// response arrives.
    /// </summary>
    private TrackingSummary? summary;
    private readonly object refreshLock = new();
    /// <summary>
    /// True only when a refresh chain ended because the page was hidden, so that OnAppearing
    /// restarts exactly one chain rather than adding a second one beside a pending timer.
    /// </summary>
    private bool refreshStopped;

    private enum TrackingProgress
    {
        NotStarted,
        InProgress,
        Concluded
    }

    private TrackPathPage()
    {
        InitializeComponent();
        StartObserving();
    }

    public TrackPathPage(int deviceID) : this()
    {
        this.deviceID = deviceID;
    }

    /// <summary>
    /// The activity indicator covers only the first refresh, because rescheduling uses a timer and
    /// returns without waiting.
    /// </summary>
    private async void MapView_MapReady(object? sender, EventArgs e)
    {
        container.IsActivityRunning = true;
        await ETask.Run(RefreshAndReschedule);
        container.IsActivityRunning = false;
    }

    private void StartObserving()
    {
        // Removing the handler before adding it leaves exactly one subscription, even though both
        // the constructor and every OnAppearing call this.
        mapView.MapReady -= MapView_MapReady;
        mapView.MapReady += MapView_MapReady;
        keepRefreshing = true;
    }

    private void StopObserving()
    {
        mapView.MapReady -= MapView_MapReady;
        keepRefreshing = false;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        StartObserving();
        // If a timer is still pending, its chain sees keepRefreshing as true again and continues,
        // so a new chain starts only when the old one has stopped.
        lock (refreshLock)
        {
            if (refreshStopped)
            {
                refreshStopped = false;
                ETask.Run(RefreshAndReschedule);
            }
        }
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        StopObserving();
    }

    private async Task RefreshAndReschedule()
    {
        await Refresh();
        lock (refreshLock)
        {
            if (keepRefreshing)
            {
                // The 11-second interval is counted from the end of each refresh, not from its
                // start.
                ScheduleRefresh(11);
            }
            else
            {
                refreshStopped = true;
            }
        }
    }

    private async Task RefreshAndReset()
    {
        await Refresh(true);
    }

    /// <summary>
    /// With resetState, a call fetches full state and replaces the map track. Without it, a call
    /// fetches points newer than lastUpdate and appends them. A reset call skips the alarm-change
    /// check, so the recursion below goes at most one level deep.
    /// </summary>
    private async Task Refresh(bool resetState = false)
    {
        if (resetState)
        {
            lastUpdate = null;
            summary = null;
        }
        TrackingSummary? newSummary;
        using (var service = new TrackingService(TokenServiceHelper.SessionToken))
        {
            newSummary = await service.GetDeviceStatus(deviceID, lastUpdate);
        }
        if (newSummary == null)
        {
            // A null response leaves state and UI untouched; the caller still reschedules.
            return;
        }
        if (summary == null)
        {
            summary = newSummary;
        }
        else if (newSummary != null)
        {
            summary.AlarmTimestamps.AddRange(newSummary.AlarmTimestamps);
            // Each batch is sorted by timestamp before it is appended, so order holds within
            // batches, while earlier points stay as they are.
            summary.Path.AddRange(newSummary.Path.OrderBy(x => x.Timestamp));
            summary.TrackingStart = newSummary.TrackingStart;
            summary.TrackingEnd = newSummary.TrackingEnd;
        }
        // A change in alarm state forces a full reload instead of merging. For example, a stored
        // value of false and a new value of true trigger Refresh(true).
        if (!resetState && summary.IsAlarmActive != newSummary.IsAlarmActive)
        {
            summary.IsAlarmActive = newSummary.IsAlarmActive;
            await Refresh(true);
            return;
        }
        else
        {
            summary.IsAlarmActive = newSummary.IsAlarmActive;
        }
        var progress = GetTrackingProgress(summary);
        // The status text comes from the merged summary, but the map points come only from the new
        // batch, because the map already holds the earlier ones.
        var statusMessage = summary.Path.Any() ? GetTrackingStatusMessage(summary, progress) : AppResources.NoTracksRecorded;
        var newLocations = newSummary?.Path ?? [];
        var collectedTrackPoints = GetTrackPoints(newLocations);
        if (newLocations.Any())
        {
            // If the newest point is at 10:00:05, lastUpdate becomes 10:00:06, so that point is
            // not fetched again.
            lastUpdate = newLocations.OrderByDescending(x => x.Timestamp).First().Timestamp!.Value.AddSeconds(1);
        }
        MainThread.BeginInvokeOnMainThread(() =>
        {
            panelControl.IsVisible = progress == TrackingProgress.InProgress;
            lblStatus.Text = statusMessage;
            if (collectedTrackPoints.Any())
            {
                // A reset replaces the whole track. Otherwise the new points are appended to an
                // existing track, or assigned as the track if it is empty.
                if (resetState)
                {
                    mapView.TrackPoints = collectedTrackPoints;
                }
                else if (mapView.TrackPoints.Any())
                {
                    foreach (var item in collectedTrackPoints)
                    {
                        mapView.TrackPoints.Add(item);
                    }
                }
                else
                {
                    mapView.TrackPoints = collectedTrackPoints;
                }
                // GetTrackPoints orders points by timestamp, so the last point is the newest and
                // the marker follows it.
                var markerLocation = collectedTrackPoints.LastOrDefault()!.Location;
                UpdateCurrentLocationMarker(markerLocation, summary.IsAlarmActive);
            }
        });
    }

    private void ScheduleRefresh(double refreshIntervalSeconds)
    {
        var interval = TimeSpan.FromSeconds(refreshIntervalSeconds);
        // Returning false makes the timer fire once; the next RefreshAndReschedule creates the
        // following timer, unless the page has disappeared.
        Dispatcher.StartTimer(interval, () =>
        {
            ETask.Run(RefreshAndReschedule);
            return false;
        });
    }

    private void UpdateCurrentLocationMarker(Web.Models.Location markerLocation, bool hasAlarm)
    {
        // Only the first marker is checked. The marker is created once, with IsActive set from the
        // alarm state, and the camera adjusts at that moment; later calls only move it.
        var marker = mapView.Markers.FirstOrDefault() as CurrentLocationMarker;
        if (marker == null)
        {
            mapView.Markers.Add(new CurrentLocationMarker()
            {
                Location = markerLocation,
                IsActive = !hasAlarm
            });
            mapView.AutoAdjustCamera(false);
        }
        else
        {
            marker.Location = markerLocation;
        }
    }

    /// <summary>
    /// Entries without locations are dropped, and each remaining entry becomes one point at the
    /// average of its locations.
    /// </summary>
    private IList<TrackPoint> GetTrackPoints(IEnumerable<TrackerLocation> locations)
    {
        return locations
            .Where(x => x.Locations != null && x.Locations.Any())
            .OrderBy(x => x.Timestamp)
            .Select(x => new TrackPoint
            {
                Location = GetAverage(x.Locations)
            }).ToList();
    }

    /// <summary>
    /// DefaultIfEmpty gives 0 instead of throwing on an empty list. Latitudes of 10 and 12 average
    /// to 11.
    /// </summary>
    private Web.Models.Location GetAverage(IEnumerable<Web.Models.Location> locations)
    {
        return new Web.Models.Location
        {
            Latitude = locations.Select(y => y.Latitude).DefaultIfEmpty().Average(),
            Longitude = locations.Select(y => y.Longitude).DefaultIfEmpty().Average()
        };
    }

    private string GetTrackingStatusMessage(TrackingSummary summary, TrackingProgress? progress = null)
    {
        var message = new StringBuilder();
        var startTime = summary.TrackingStart?.LocalDateTime;
        var endTime = summary.TrackingEnd?.LocalDateTime;
        switch (progress ??= GetTrackingProgress(summary))
        {
            case TrackingProgress.NotStarted:
                {
                    message.Append(AppResources.TrackingDeviceIsStill);
                    break;
                }
            case TrackingProgress.InProgress:
                {
                    // While in progress because of an alarm, the tracking times may be missing, so
                    // null-conditionals are used here. The Concluded case guarantees both values
                    // through GetTrackingProgress.
                    message.AppendFormat(AppResources.TrackingDeviceIsMoving, startTime?.ToString("g"), endTime?.ToString("g"));
                    message.AppendLine();
                    message.Append(AppResources.TrackingExtendPrompt);
                    break;
                }
            case TrackingProgress.Concluded:
                {
                    message.AppendFormat(AppResources.TrackingDeviceMoved, startTime!.Value.ToString("g"), endTime!.Value.ToString("g"));
                    break;
                }
        }
        return message.ToString();
    }

    private TrackingProgress GetTrackingProgress(TrackingSummary summary)
    {
        // An active alarm counts as in progress, whatever the times are. Otherwise both times are
        // needed: an end of 14:00 UTC checked at 13:30 UTC gives InProgress, and checked at 14:30
        // gives Concluded.
        if (summary.IsAlarmActive)
        {
            return TrackingProgress.InProgress;
        }
        else if (summary.TrackingStart.HasValue && summary.TrackingEnd.HasValue)
        {
            if (summary.TrackingEnd.Value.UtcDateTime > DateTime.UtcNow)
            {
                return TrackingProgress.InProgress;
            }
            else
            {
                return TrackingProgress.Concluded;
            }
        }
        else
        {
            return TrackingProgress.NotStarted;
        }
    }

    private async void btnTrackingExtend_Clicked(object sender, EventArgs e)
    {
        // The panel holding this button is shown only after a refresh has set summary to
        // InProgress, which is what the null-forgiving operator relies on.
        if (summary!.TrackingEnd.HasValue)
        {
            // The proposed expiry is the current time plus the server's extension span, or the
            // current time alone if no span is given.
            var expiration = DateTime.Now.Add(summary.ExtensionTimeSpan ?? TimeSpan.Zero);
            var prompt = string.Format(AppResources.TrackingConfirmExtendPrompt, DateConverter.Convert(expiration, "t"));
            if (await DisplayAlert(AppResources.GenericConfirmPrompt, prompt, AppResources.TrackingExtendButton, AppResources.Cancel))
            {
                container.IsActivityRunning = true;
                await ETask.Run(async () =>
                {
                    using (var service = new TrackingService(TokenServiceHelper.SessionToken))
                    {
                        return await service.StartDeviceTracking(deviceID);
                    }
                });
                // After an extension, state is fully reloaded so the new tracking end replaces the
                // old one.
                await ETask.Run(RefreshAndReset);
                container.IsActivityRunning = false;
            }
        }
    }

    private async void btnTrackingStop_Clicked(object sender, EventArgs e)
    {
        if (await DisplayAlert(AppResources.GenericConfirmPrompt, AppResources.TrackingConfirmStopPrompt, AppResources.TrackingStopButton, AppResources.Cancel))
        {
            container.IsActivityRunning = true;
            var isSuccess = await ETask.Run(async () =>
            {
                // Stop tracking
                using (var service = new TrackingService(TokenServiceHelper.SessionToken))
                {
                    return await service.StopDeviceTracking(deviceID);
                }
            });
            // A reload runs even if stopping failed, but the controls are hidden only when the
            // service reports success.
            await ETask.Run(RefreshAndReset);
            if (isSuccess)
            {
                panelControl.IsVisible = false;
            }
            container.IsActivityRunning = false;
        }
    }
}
