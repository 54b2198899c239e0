/*
 * Static entry point for telemetry. It keeps one TelemetryService built with the current session
 * token and rebuilds it whenever TokenServiceHelper.SessionToken changes. It stamps every event
 * with a session Guid made once per process. Error can be awaited. Navigation and Inspection start
 * their work with Task.Run and return at once. All three swallow exceptions raised inside their
 * try blocks, so a failure is never passed back to the caller.
 */
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Web.Models.Telemetry;
using System;
using System.Globalization;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace DalveTra.MeteoStation.Mobile.Services
{
    public static class TelemetryServiceHelper
    {
        /// <summary>
        /// The token this service was built with is kept in serviceToken so each call can compare
        /// it with the current session token.
        /// </summary>
        private static TelemetryService service = null;
        private static object serviceToken = null;

        public static int TelemetryReportTimeout { get; } = 3000;

        /// <summary>
        /// Each public method returns immediately when its switch is false; with these values,
        /// Navigation never sends anything.
        /// </summary>
        private static bool isEnabledForError = true;
        private static bool isEnabledForInspection = true;
        private static bool isEnabledForNavigation = false;
        private static bool isEnabled = isEnabledForError || isEnabledForInspection || isEnabledForNavigation;

        /// <summary>
        /// Created once by the static initializer, so every event from one run of the app carries
        /// the same Session value.
        /// </summary>
        private static Guid session = Guid.NewGuid();

        /// <summary>
        /// The previous service is disposed before being replaced, so only one instance is live at
        /// a time.
        /// </summary>
        private static void Initialize()
        {
            if (service != null)
            {
                service.Dispose();
                service = null;
            }

            serviceToken = TokenServiceHelper.SessionToken;
            service = new TelemetryService(TokenServiceHelper.SessionToken);
        }

        public static async Task Error(Exception e)
        {
            // GetType().ToString() yields the full type name, e.g.
            // System.InvalidOperationException.
            await Error(e.Message, e.GetType().ToString(), e.StackTrace);
        }

        public static async Task Error(string message, string type = null, string stackTrace = null)
        {
            if (!isEnabledForError)
                return;

            try
            {
                // Equals(object, object) also handles null on either side, so a token that is
                // still null matches a service built with null.
                if (null == service || !Equals(serviceToken, TokenServiceHelper.SessionToken))
                {
                    Initialize();
                }

                var errorEvent = new Error(type, message, stackTrace);
                errorEvent.Session = session;

                await service?.Error(errorEvent);
            }
            catch
            {
                // Nothing to do here. This SHOULD fail for connectivity issues.
            }
        }
        public static void Navigation(int stackCount, Page page, NavigationCommand command)
        {
            if (!isEnabledForNavigation)
                return;

            // The caller, typically navigation code, is not held up by the network call.
            Task.Run(async () =>
            {
                try
                {
                    if (service == null || !Equals(serviceToken, TokenServiceHelper.SessionToken))
                    {
                        Initialize();
                    }

                    var navigationEvent = new Web.Models.Telemetry.Navigation()
                    {
                        StackCount = stackCount,
                        Page = page?.GetType()?.ToString(),
                        Command = command
                    };
                    navigationEvent.Session = session;

                    await service?.Navigation(navigationEvent);
                }
                catch
                {
                    // Nothing to do here. This SHOULD fail for connectivity issues.
                }
            });
        }

        public static void Inspection()
        {
            if (!isEnabledForInspection)
                return;

            Task.Run(() =>
            {
                try
                {
                    if (service == null || !Equals(serviceToken, TokenServiceHelper.SessionToken))
                    {
                        Initialize();
                    }

                    // Resolves the platform-specific IDeviceInfoService registered with the MAUI
                    // DependencyService.
                    var deviceInfoService = DependencyService.Get<IDeviceInfoService>();

                    var inspection = new Inspection();
                    inspection.Properties.Add("Platform", deviceInfoService.Platform);
                    inspection.Properties.Add("OS Name", deviceInfoService.OSName);
                    inspection.Properties.Add("OS Version", deviceInfoService.OSVersion);
                    inspection.Properties.Add("Device Model", deviceInfoService.DeviceModel);
                    inspection.Properties.Add("Screen Density", deviceInfoService.ScreenDensity.ToString());
                    inspection.Properties.Add("Screen Height", deviceInfoService.ScreenHeight.ToString());
                    inspection.Properties.Add("Screen Width", deviceInfoService.ScreenWidth.ToString());
                    inspection.Properties.Add("App Version", deviceInfoService.ApplicationVersion);

                    // The culture name, e.g. "es-ES", is read on the thread-pool thread.
                    inspection.Properties.Add("Culture", CultureInfo.CurrentCulture.Name);

                    inspection.Session = session;

                    service?.Inspection(inspection);
                }
                catch (Exception)
                {
                    // Nothing to do here. This SHOULD fail.
                }
            });
        }

        /// <summary>
        /// Its signature matches the TaskScheduler.UnobservedTaskException event. It is async void
        /// because event handlers return void; any exceptions are caught inside Error.
        /// </summary>
        public static async void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            await Error(e.Exception);
        }
    }
}
