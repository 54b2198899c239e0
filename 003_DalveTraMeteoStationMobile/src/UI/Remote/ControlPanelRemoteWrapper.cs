/*
 * Keeps a remote control panel in step with a device's outputs through RemoteControlService. Once
 * the panel gets a parent, a ten-second dispatcher timer polls the device state while the panel is
 * visible and idle, and redraws the items from the newest reported state. When the user requests a
 * change, the full set of wanted values is queued and a three-second delay is restarted. When the
 * delay ends, only the last queued set is sent and the reply is shown. Sending, refreshing and
 * exit flags stop a poll from starting during a send or another poll, and stop the timer after
 * Dispose.
 */
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Dispatching;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models.Remote;
using DalveTra.MeteoStation.Mobile.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DalveTra.MeteoStation.Mobile.UI.Remote;

public class ControlPanelRemoteWrapper : ControlPanel
{
    private bool isInitialized;
    private bool hasExited;
    private bool isSendingCommand;
    private CancellationTokenSource commandCancellation;
    private bool isRefreshingState;
    private Queue<Dictionary<string, bool?>> requestedStates = new();

    public string SerialHex { get; set; }

    protected override void OnParentSet()
    {
        base.OnParentSet();

        if (Parent != null)
        {
            if (!isInitialized)
            {
                // The timer keeps running while ReloadSettings returns true, which it does until
                // Dispose sets hasExited. isInitialized stops a second timer from starting when
                // the panel is parented again.
                Dispatcher.StartTimer(TimeSpan.FromSeconds(10), ReloadSettings);
                isInitialized = true;
            }
        }
    }

    public void Dispose()
    {
        hasExited = true;
        requestedStates.Clear();
    }

    /// <summary>
    /// Waits three seconds on a worker thread. If ScheduleCommand cancels this source in the
    /// meantime, the delay throws and nothing is sent, so quick taps collapse into one send. The
    /// source is disposed here, which is why ScheduleCommand ignores ObjectDisposedException.
    /// </summary>
    public async void ProcessQueueDelay(object state)
    {
        var cts = (CancellationTokenSource)state;

        try
        {
            await Task.Delay(3000, cts.Token);

            if (cts.IsCancellationRequested)
            {
                cts.Token.ThrowIfCancellationRequested();
            }
            else
            {
                ProcessQueue();
            }
        }
        catch (OperationCanceledException)
        {
            return;
        }
        finally
        {
            cts.Dispose();
        }
    }

    public bool ProcessQueue()
    {
        if (!isSendingCommand && requestedStates.Any())
        {
            // Each queued dictionary holds the whole wanted state, so only the newest counts. For
            // example, three taps queue three sets and only the third is sent.
            Dictionary<string, bool?> state = requestedStates.Last();
            requestedStates.Clear();

            SendCommand(state);
        }

        return !hasExited;
    }

    private void ScheduleCommand()
    {
        if (commandCancellation is not null)
        {
            try
            {
                if (!commandCancellation.IsCancellationRequested)
                {
                    commandCancellation.Cancel();
                }
            }
            catch (ObjectDisposedException) { }
        }

        commandCancellation = new CancellationTokenSource();

        // The source is passed both as the callback state, so the callback can dispose it, and as
        // the token, so a cancel before the task starts skips it.
        Task.Factory.StartNew(ProcessQueueDelay, commandCancellation, commandCancellation.Token);
    }

    private void SendCommand(Dictionary<string, bool?> state)
    {
        isSendingCommand = true;

        _ = ETask.Run(async () =>
        {
            try
            {
                using RemoteControlService service = new(TokenServiceHelper.SessionToken);

                var settings = await service.Set(SerialHex, state);

                MainThread.BeginInvokeOnMainThread(() => ReloadSettingsView(settings));
            }
            finally
            {
                // Requests queued while the send was running get a new delayed send instead of
                // being left in the queue.
                isSendingCommand = false;

                if (requestedStates.Any())
                {
                    ScheduleCommand();
                }
            }
        });
    }

    public bool ReloadSettings()
    {
        ReloadSettingsIfIdle();

        return !hasExited;
    }

    public async Task LoadInitialAsync()
    {
        using RemoteControlService service = new(TokenServiceHelper.SessionToken);

        var settings = await service.Get(SerialHex);
        ReloadSettingsView(settings);
    }

    private void ReloadSettingsIfIdle()
    {
        if (IsVisible && !hasExited && !isRefreshingState && !isSendingCommand)
        {
            isRefreshingState = true;

            _ = ETask.Run(async () =>
            {
                try
                {
                    using RemoteControlService service = new(TokenServiceHelper.SessionToken);
                    var settings = await service.Get(SerialHex);

                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        ReloadSettingsView(settings);
                        OnStateLoaded();
                    });
                }
                finally
                {
                    isRefreshingState = false;
                }
            });
        }
    }

    private void ReloadSettingsView(Web.Models.RemoteControl.OutputReport settings)
    {
        // While requests wait to be sent, a polled state would overwrite the user's choices, so it
        // is ignored. During a send, the reply is still shown.
        if (requestedStates.Any() && !isSendingCommand)
        {
            return;
        }

        if (settings is not null)
        {
            // Only the newest state by timestamp is shown; if States is empty, state is null and
            // the view is left as it is.
            var state = settings.States.OrderByDescending(x => x.Timestamp).FirstOrDefault();

            if (state is null)
            {
                return;
            }

            var items = state.Current
                .Select(x =>
                {
                    // Each current output is matched to its descriptor by key. PendingState is the
                    // pending value for that key, or null when none is pending.
                    var output = new OutputModel(settings.Outputs.FirstOrDefault(z => x.Key == z.Key))
                    {
                        State = x.Value,
                        PendingState = state.Pending?.Where(z => z.Key == x.Key).Select(z => z.Value).FirstOrDefault()
                    };

                    return output;
                })
                .ToArray();

            ItemsSource = items;
        }
    }

    protected override void OnStateRequested()
    {
        // A pending value takes priority over the current one, so outputs that are still changing
        // are sent with their target value.
        var state = Items.ToDictionary(x => x.Key, x => x.PendingState ?? x.State);
        requestedStates.Enqueue(state);
        ScheduleCommand();

        base.OnStateRequested();
    }
}
