/*
 * Runs work on the thread pool and catches any exception, sending it to telemetry instead of
 * letting the returned task fault.
 */
using DalveTra.MeteoStation.Mobile.Services;
using System;
using System.Threading.Tasks;

namespace DalveTra.MeteoStation.Mobile.Extensions
{
    public static class ETask
    {
        /// <summary>
        /// The async overloads await the function, so exceptions thrown after its first await are
        /// caught as well.
        /// </summary>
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

        /// <summary>
        /// On failure the result is default(TResult), so callers cannot tell an error from a
        /// genuine null or 0.
        /// </summary>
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
                }

                return default(TResult);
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
    }
}
