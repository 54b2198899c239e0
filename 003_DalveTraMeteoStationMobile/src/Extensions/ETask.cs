/*
 * Runs actions and async functions on the thread pool, catching any exception and passing it to
 * the telemetry error report. StartAll starts only tasks still in the Created state and leaves
 * running or finished ones as they are.
 */
using DalveTra.MeteoStation.Mobile.Services;
using System;
using System.Threading.Tasks;

namespace DalveTra.MeteoStation.Mobile.Extensions;

public static class ETask
{
    public static Task Run(Action action)
    {
        return Task.Run(async () =>
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                await HandleException(e);
            }
        });
    }
    public static Task Run<TArg>(Action<TArg> action, TArg argument)
    {
        return Task.Run(async () =>
        {
            try
            {
                action(argument);
            }
            catch (Exception e)
            {
                await HandleException(e);
            }
        });
    }
    
    public static Task<TResult> Run<TResult>(Func<Task<TResult>> function)
    {
        return Task.Run(async () =>
        {
            try
            {
                return await function();
            }
            catch (Exception e)
            {
                await HandleException(e);
                // After a reported failure, the caller gets default(TResult), such as null,
                // instead of an exception.
                return default(TResult);
            }
        });
    }
    public static Task Run(Func<Task> function)
    {
        return Task.Run(async () =>
        {
            try
            {
                await function();
            }
            catch (Exception e)
            {
                await HandleException(e);
            }
        });
    }
    private static async Task HandleException(Exception e)
    {
        await TelemetryServiceHelper.Error(e);
    }
    public static Task[] StartAll(this Task[] tasks)
    {
        foreach (var task in tasks)
        {
            KickOff(task);
        }
        return tasks;
    }
    private static void KickOff(Task task)
    {
        // Start throws on a task that is already scheduled or done, so only unstarted tasks are
        // started.
        if (task.Status == TaskStatus.Created)
        {
            task.Start();
        }
    }
}
