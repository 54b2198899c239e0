using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile
{
    public partial class App : Application
    {
        #region private static fields

        /// <summary>
        /// Static initializers run in textual order, so this field must stay above
        /// DeviceSupportsSafeArea, which reads it. If it were moved below, that read would hit a
        /// null reference while the type initializes.
        /// </summary>
        private static readonly IDeviceInfoService deviceInfoService = DependencyService.Get<IDeviceInfoService>();

        #endregion

        #region public static properties

        /// <summary>
        /// Gets a value indicating whether application is in offline mode.
        /// </summary>
        public static bool AllowOffline { get; } = true;

        /// <summary>
        /// Gets a value indicating whether device supports safe area feature.
        /// </summary>
        public static bool DeviceSupportsSafeArea { get; } = deviceInfoService.SupportsSafeArea;

        #endregion

        #region internal static fields

        internal static ITrace Trace = DependencyService.Get<ITrace>();

        #endregion
    }

    /// <summary>
    /// These are static readonly fields rather than const, so callers read the string values at run
    /// time instead of compiling them in.
    /// </summary>
    public static class Messages
    {
        public static readonly string Start = "App.Start";

        public static readonly string Sleep = "App.Sleep";

        public static readonly string Resume = "App.Resume";
    }
}
