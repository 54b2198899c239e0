/*
 * Runs an async command for a model that exposes IsBusy, CanRetry and Message, letting only one
 * run at a time. The call returns at once if the model is busy or canRun is false. Otherwise the
 * command runs on the thread pool and any exception is sent to telemetry. After that, IsBusy is
 * cleared and onFinish is called on the main thread.
 */
using DalveTra.MeteoStation.Mobile.Services;
using System;
using System.Threading.Tasks;

namespace DalveTra.MeteoStation.Mobile.Models
{
    public static class EIWorkAwaiterModel
    {
        public static void InvokeTask<T>(
            this IWorkAwaiterModel model, 
            Func<Task<T>> command, 
            Func<Task<T>, Task> onFinish, 
            bool canRun)
        {
            if (model.IsBusy)
            {
                return;
            }

            if (canRun)
            {
                // Set synchronously, before the background work starts, so a second call made
                // straight after this one already sees the model as busy and returns.
                model.IsBusy = true;
                Task.Run(async () =>
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        model.CanRetry = false;
                        model.IsBusy = true;
                        model.Message = null;
                    });

                    var task = Task.Run(command);

                    try
                    {
                        await task;
                    }
                    catch (Exception e)
                    {
                        await TelemetryServiceHelper.Error(e);
                    }
                    finally
                    {
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            model.IsBusy = false;
                            // onFinish gets the task even when it faulted, so callers must check
                            // its status or result themselves; the Task that onFinish returns is
                            // not awaited.
                            onFinish(task);
                        });
                    }
                });
            }
        }
    }
}
