/*
 * Builds every web API endpoint address from one root. ServiceBase joins the host, the ApiBaseUrl
 * segment and "api/". Each controller prefix appends a controller path ending in a slash, and each
 * action field appends an action name to that prefix. The private consts are folded by the
 * compiler, while the internal fields are static readonly strings initialized once per app run.
 */
namespace DalveTra.MeteoStation.Mobile {
    internal static class Urls {
        #region Base Url

        /// <summary>
        /// Inserted as its own path segment between the host and "api/"; changing it moves every
        /// endpoint.
        /// </summary>
        private const string ApiBaseUrl = "n3475";

        /// <summary>
        /// Ends with a slash so prefixes can append controller names directly, e.g. ServiceBase +
        /// "Account/" + "Register" yields host/n3475/api/Account/Register.
        /// </summary>
        internal const string ServiceBase = "https://api.weather-service.example/" + ApiBaseUrl + "/api/";

        #endregion

        #region Account Controller

        /// <summary>
        /// The trailing slash is required because actions are appended with no separator; without
        /// it "Account" + "Register" would merge into one segment.
        /// </summary>
        private const string AccountControllerUrl = ServiceBase + "Account/";

        /// <summary>
        /// The bare controller prefix, still ending in a slash.
        /// </summary>
        internal static readonly string AccountController = AccountControllerUrl;

        internal static readonly string Register = AccountControllerUrl + "Register";

        internal static readonly string Confirm = AccountControllerUrl + "Confirm";

        #endregion

        #region ClientUser Controller

        private const string ClientUserControllerUrl = ServiceBase + "ClientUser/";

        internal static readonly string ClientUserController = ClientUserControllerUrl;

        /// <summary>
        /// Like every action field here, this is the controller prefix plus the action name, with
        /// nothing between them.
        /// </summary>
        internal static readonly string ClientUser_GetFeatureSubscriptions = ClientUserControllerUrl + "GetFeatureSubscriptions";

        internal static readonly string ClientUser_Profile = ClientUserControllerUrl + "Profile";

        #endregion

        #region Device Controller

        private const string DeviceControllerUrl = ServiceBase + "Device/";

        internal static readonly string DeviceController = DeviceControllerUrl;

        internal static readonly string Device_Get = DeviceControllerUrl + "Get";

        internal static readonly string Device_Index = DeviceControllerUrl + "Index";

        #endregion

        #region Forecast Controller

        private const string ForecastControllerUrl = ServiceBase + "Forecast/";

        internal static readonly string ForecastController = ForecastControllerUrl;

        internal static readonly string Forecast_Daily = ForecastControllerUrl + "Daily";

        internal static readonly string Forecast_Hourly = ForecastControllerUrl + "Hourly";

        #endregion

        #region Measure Controller

        private const string MeasureControllerUrl = ServiceBase + "Measure/";

        internal static readonly string MeasureController = MeasureControllerUrl;

        internal static readonly string Measure_Get = MeasureControllerUrl + "Get";

        internal static readonly string Measure_GetAgroStatistics = MeasureControllerUrl + "GetAgroStatistics";

        internal static readonly string Measure_GetAgroStatisticsSince = MeasureControllerUrl + "GetAgroStatisticsSince";

        internal static readonly string Measure_GetForPeriod = MeasureControllerUrl + "GetForPeriod";

        internal static readonly string Measure_GetForPeriodChart = MeasureControllerUrl + "GetForPeriodChart";

        #endregion

        #region Notification Controller

        private const string NotificationControllerUrl = ServiceBase + "Notification/";

        internal static readonly string NotificationController = NotificationControllerUrl;

        internal static readonly string Notification_Index = NotificationControllerUrl + "Index";

        #endregion

        #region PhoneNumber Controller

        private const string PhoneNumberControllerUrl = ServiceBase + "PhoneNumber/";

        internal static readonly string PhoneNumberController = PhoneNumberControllerUrl;

        internal static readonly string PhoneNumber_Regions = PhoneNumberControllerUrl + "Regions";

        #endregion

        #region NitroProbe Controller

        /// <summary>
        /// Two path segments, Nitro/Probe/, so these actions sit under api/Nitro/Probe/; the
        /// catalog prefix below shares the Nitro/ parent.
        /// </summary>
        private const string NitroProbeControllerUrl = ServiceBase + "Nitro/Probe/";

        internal static readonly string NitroProbeController = NitroProbeControllerUrl;

        /// <summary>
        /// Seven actions hang off this prefix, the most of any controller here.
        /// </summary>
        internal static readonly string NitroProbe_Index = NitroProbeControllerUrl + "Index";

        internal static readonly string NitroProbe_Get = NitroProbeControllerUrl + "Get";

        internal static readonly string NitroProbe_Create = NitroProbeControllerUrl + "Create";

        internal static readonly string NitroProbe_Edit = NitroProbeControllerUrl + "Edit";

        internal static readonly string NitroProbe_Nearest = NitroProbeControllerUrl + "Nearest";

        internal static readonly string NitroProbe_Stage = NitroProbeControllerUrl + "Stage";

        internal static readonly string NitroProbe_Query = NitroProbeControllerUrl + "Query";

        #endregion

        #region NitroCatalog Controller

        private const string NitroCatalogControllerUrl = ServiceBase + "Nitro/Catalog/";

        internal static readonly string NitroCatalogController = NitroCatalogControllerUrl;

        /// <summary>
        /// Location and Variety are appended after Nitro/Catalog/, e.g. api/Nitro/Catalog/Variety.
        /// </summary>
        internal static readonly string NitroCatalog_Location = NitroCatalogControllerUrl + "Location";

        internal static readonly string NitroCatalog_Variety = NitroCatalogControllerUrl + "Variety";

        #endregion

        #region Telemetry Controller

        private const string TelemetryControllerUrl = ServiceBase + "Telemetry/";

        internal static readonly string TelemetryController = TelemetryControllerUrl;

        internal static readonly string Telemetry_Error = TelemetryControllerUrl + "Error";

        internal static readonly string Telemetry_Navigation = TelemetryControllerUrl + "Navigation";

        internal static readonly string Telemetry_Inspection = TelemetryControllerUrl + "Inspection";

        #endregion

        #region UserLoginPreference Controller

        private const string UserLoginPreferenceControllerUrl = ServiceBase + "UserLoginPreference/";

        internal static readonly string UserLoginPreferenceController = UserLoginPreferenceControllerUrl;

        /// <summary>
        /// The action name matches the field suffix, unlike the culture field below.
        /// </summary>
        internal static readonly string UserLoginPreference_UpdatePushNotificationToken = UserLoginPreferenceControllerUrl + "UpdatePushNotificationToken";

        /// <summary>
        /// The field name says Language, but the action path is UpdateCultureCode; callers using
        /// this field reach that action.
        /// </summary>
        internal static readonly string UserLoginPreference_UpdateLanguage = UserLoginPreferenceControllerUrl + "UpdateCultureCode";

        #endregion

        #region ShapeFile Controller

        /// <summary>
        /// Despite the ShapeFile region label, the path is Import/Shape/, two segments under the
        /// API root.
        /// </summary>
        private const string ImportShapeControllerUrl = ServiceBase + "Import/Shape/";

        internal static readonly string ImportShapeController = ImportShapeControllerUrl;

        internal static readonly string ImportShape_Inspect = ImportShapeControllerUrl + "Inspect";

        internal static readonly string ImportShape_Import = ImportShapeControllerUrl + "Import";

        #endregion

        #region Security

        /// <summary>
        /// Token is appended straight to ServiceBase with no controller segment, giving api/Token.
        /// </summary>
        internal static readonly string Token = ServiceBase + "Token";

        #endregion
    }
}
