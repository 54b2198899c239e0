/*
 * Builds every server endpoint address once, as a string, by concatenating ServiceBase, a
 * controller prefix that ends with a slash, and an action name. All fields are static readonly, so
 * they are computed when the type's static fields are initialized, and later changes to
 * METEOBOT_SERVICE_BASE are not seen. An empty variable counts as unset. Static initializers run
 * in textual order, so each controller prefix must stay declared above the actions that use it. If
 * moved below, the prefix is still null when they run, interpolation turns it into an empty
 * string, and Account_Register would become just "Register".
 */
namespace DalveTra.MeteoStation.Mobile
{
    internal static class Urls
    {
        /// <summary>
        /// Every endpoint below is built from this base. It ends with a slash, so controller
        /// segments are appended directly.
        /// When METEOBOT_SERVICE_BASE is set (e.g. http://127.0.0.1:5080/api/, ending with a slash),
        /// it replaces the address.
        /// </summary>
        internal static readonly string ServiceBase = System.Environment.GetEnvironmentVariable("METEOBOT_SERVICE_BASE") is { Length: > 0 } serviceBase
            ? serviceBase
            : "https://api.weather-station.example/v2930/api/";

        // AccountController
        internal static readonly string AccountController = $"{ServiceBase}Account/";

        /// <summary>
        /// Action names carry no trailing slash, so this resolves to &lt;base&gt;Account/Register;
        /// the other actions follow the same pattern unless noted. An override base missing its
        /// final slash would glue the controller onto the last segment, giving
        /// …/apiAccount/Register.
        /// </summary>
        internal static readonly string Account_Register = $"{AccountController}Register";
        internal static readonly string Account_Confirm = $"{AccountController}Confirm";
        internal static readonly string Account_Exit = $"{AccountController}Exit";
        internal static readonly string Account_Delete = $"{AccountController}Delete";

        // MeasureController
        internal static readonly string MeasureController = $"{ServiceBase}Measure/";

        /// <summary>
        /// This text is a prefix of every other Measure address, such as
        /// &lt;base&gt;Measure/GetForPeriod, so a starts-with comparison can't tell them apart.
        /// Likewise, GetForPeriod is a prefix of GetForPeriodChart and GetForPeriodList.
        /// </summary>
        internal static readonly string Measure_Get = $"{MeasureController}Get";
        internal static readonly string Measure_GetAgroStatistics = $"{MeasureController}GetAgroStatistics";
        internal static readonly string Measure_GetAgroStatisticsSince = $"{MeasureController}GetAgroStatisticsSince";
        internal static readonly string Measure_GetForPeriod = $"{MeasureController}GetForPeriod";
        internal static readonly string Measure_GetForPeriodChart = $"{MeasureController}GetForPeriodChart";
        internal static readonly string Measure_GetForPeriodList = $"{MeasureController}GetForPeriodList";
        /// <summary>
        /// The action segment is GetLatestData, not the field's name, and the address ends with a
        /// slash. Whatever is appended becomes a further path segment: appending X gives
        /// &lt;base&gt;Measure/GetLatestData/X.
        /// </summary>
        internal static readonly string Measure_GetLast = $"{MeasureController}GetLatestData/";

        // ForecastController
        internal static readonly string ForecastController = $"{ServiceBase}Forecast/";

        /// <summary>
        /// Resolves to &lt;base&gt;Forecast/Daily, and the next line to
        /// &lt;base&gt;Forecast/Hourly.
        /// </summary>
        internal static readonly string Forecast_Daily = $"{ForecastController}Daily";
        internal static readonly string Forecast_Hourly = $"{ForecastController}Hourly";

        // AlarmController
        internal static readonly string AlarmController = $"{ServiceBase}Alarm/";
        /// <summary>
        /// Several Alarm actions come in plain and All pairs: Reset/ResetAll, Activate/ActivateAll,
        /// Deactivate/DeactivateAll and Attend/AttendAll. For example, Alarm_ResetAll is
        /// &lt;base&gt;Alarm/ResetAll next to &lt;base&gt;Alarm/Reset.
        /// </summary>
        internal static readonly string Alarm_Index = $"{AlarmController}Index";
        internal static readonly string Alarm_Get = $"{AlarmController}Get";
        internal static readonly string Alarm_Edit = $"{AlarmController}Edit";
        internal static readonly string Alarm_History = $"{AlarmController}History";
        internal static readonly string Alarm_Devices = $"{AlarmController}Devices";
        internal static readonly string Alarm_Templates = $"{AlarmController}Templates";
        internal static readonly string Alarm_FilterOptions = $"{AlarmController}FilterOptions";
        /// <summary>
        /// Mute and Unmute are two separate addresses, &lt;base&gt;Alarm/Mute and
        /// &lt;base&gt;Alarm/Unmute, rather than one toggle.
        /// </summary>
        internal static readonly string Alarm_Mute = $"{AlarmController}Mute";
        internal static readonly string Alarm_Unmute = $"{AlarmController}Unmute";
        internal static readonly string Alarm_Reset = $"{AlarmController}Reset";
        internal static readonly string Alarm_Activate = $"{AlarmController}Activate";
        internal static readonly string Alarm_Deactivate = $"{AlarmController}Deactivate";
        internal static readonly string Alarm_ResetAll = $"{AlarmController}ResetAll";
        internal static readonly string Alarm_ActivateAll = $"{AlarmController}ActivateAll";
        internal static readonly string Alarm_DeactivateAll = $"{AlarmController}DeactivateAll";
        internal static readonly string Alarm_Pending = $"{AlarmController}Pending";
        internal static readonly string Alarm_Attend = $"{AlarmController}Attend";
        internal static readonly string Alarm_AttendAll = $"{AlarmController}AttendAll";

        // ClientUserController
        internal static readonly string ClientUserController = $"{ServiceBase}ClientUser/";
        /// <summary>
        /// Resolves to &lt;base&gt;ClientUser/GetFeatureSubscriptions; Profile follows as
        /// &lt;base&gt;ClientUser/Profile.
        /// </summary>
        internal static readonly string ClientUser_GetFeatureSubscriptions = $"{ClientUserController}GetFeatureSubscriptions";
        internal static readonly string ClientUser_Profile = $"{ClientUserController}Profile";

        // DeviceController
        internal static readonly string DeviceController = $"{ServiceBase}Device/";
        internal static readonly string Device_Get = $"{DeviceController}Get";
        /// <summary>
        /// The field name has an underscore the address lacks; it resolves to
        /// &lt;base&gt;Device/GetBySerial.
        /// </summary>
        internal static readonly string Device_Get_BySerial = $"{DeviceController}GetBySerial";
        internal static readonly string Device_Index = $"{DeviceController}Index";

        // ExportController
        internal static readonly string ExportController = $"{ServiceBase}Export/";
        /// <summary>
        /// Status and StatusDevice are distinct actions even though one name starts with the other:
        /// &lt;base&gt;Export/Status and &lt;base&gt;Export/StatusDevice.
        /// </summary>
        internal static readonly string Export_IndexDevices = $"{ExportController}IndexDevices";
        internal static readonly string Export_Status = $"{ExportController}Status";
        internal static readonly string Export_StatusDevice = $"{ExportController}StatusDevice";
        internal static readonly string Export_RequestDevice = $"{ExportController}RequestDevice";

        // FarmController
        internal static readonly string FarmController = $"{ServiceBase}Farm/";
        /// <summary>
        /// IndexNames is a separate action from Index: &lt;base&gt;Farm/IndexNames next to
        /// &lt;base&gt;Farm/Index.
        /// </summary>
        internal static readonly string Farm_Index = $"{FarmController}Index";
        internal static readonly string Farm_IndexNames = $"{FarmController}IndexNames";

        // FieldController
        internal static readonly string FieldController = $"{ServiceBase}Field/";
        /// <summary>
        /// Field is the only controller here with Create, Edit and Delete together, for example
        /// &lt;base&gt;Field/Delete.
        /// </summary>
        internal static readonly string Field_Index = $"{FieldController}Index";
        internal static readonly string Field_IndexStatistics = $"{FieldController}IndexStatistics";
        internal static readonly string Field_GetStatistics = $"{FieldController}GetStatistics";
        internal static readonly string Field_Create = $"{FieldController}Create";
        internal static readonly string Field_Edit = $"{FieldController}Edit";
        internal static readonly string Field_Delete = $"{FieldController}Delete";

        // GrantController
        internal static readonly string GrantController = $"{ServiceBase}Grant/";
        /// <summary>
        /// Grant has Cancel and no Delete, resolving to &lt;base&gt;Grant/Cancel alongside Create,
        /// Get and Edit.
        /// </summary>
        internal static readonly string Grant_IndexDevices = $"{GrantController}IndexDevices";
        internal static readonly string Grant_Create = $"{GrantController}Create";
        internal static readonly string Grant_Cancel = $"{GrantController}Cancel";
        internal static readonly string Grant_Get = $"{GrantController}Get";
        internal static readonly string Grant_Edit = $"{GrantController}Edit";

        // DeviceSetupController
        internal static readonly string DeviceSetupController = $"{ServiceBase}DeviceSetup/";
        /// <summary>
        /// DeviceSetup_Register and Account_Register share the action name but differ by
        /// controller: &lt;base&gt;DeviceSetup/Register versus &lt;base&gt;Account/Register.
        /// </summary>
        internal static readonly string DeviceSetup_Index = $"{DeviceSetupController}Index";
        internal static readonly string DeviceSetup_Get = $"{DeviceSetupController}Get";
        internal static readonly string DeviceSetup_Edit = $"{DeviceSetupController}Edit";
        internal static readonly string DeviceSetup_Verify = $"{DeviceSetupController}Verify";
        internal static readonly string DeviceSetup_Register = $"{DeviceSetupController}Register";
        internal static readonly string DeviceSetup_Position = $"{DeviceSetupController}Position";
        internal static readonly string DeviceSetup_Calibrate = $"{DeviceSetupController}Calibrate";
        internal static readonly string DeviceSetup_Transfer = $"{DeviceSetupController}Transfer";

        // NotificationController
        internal static readonly string NotificationController = $"{ServiceBase}Notification/";
        /// <summary>
        /// Resolves to &lt;base&gt;Notification/Index.
        /// </summary>
        internal static readonly string Notification_Index = $"{NotificationController}Index";

        // PhoneNumberController
        internal static readonly string PhoneNumberController = $"{ServiceBase}PhoneNumber/";
        /// <summary>
        /// Resolves to &lt;base&gt;PhoneNumber/Regions.
        /// </summary>
        internal static readonly string PhoneNumber_Regions = $"{PhoneNumberController}Regions";

        // TelemetryController
        internal static readonly string TelemetryController = $"{ServiceBase}Telemetry/";
        /// <summary>
        /// The three telemetry addresses are &lt;base&gt;Telemetry/Error,
        /// &lt;base&gt;Telemetry/Navigation and &lt;base&gt;Telemetry/Inspection.
        /// </summary>
        internal static readonly string Telemetry_Error = $"{TelemetryController}Error";
        internal static readonly string Telemetry_Navigation = $"{TelemetryController}Navigation";
        internal static readonly string Telemetry_Inspection = $"{TelemetryController}Inspection";

        // GeocodingController
        internal static readonly string GeocodingController = $"{ServiceBase}Geocoding/";
        /// <summary>
        /// Resolves to &lt;base&gt;Geocoding/ReverseGeocode; Autocomplete and Location follow the
        /// same shape.
        /// </summary>
        internal static readonly string Geocoding_ReverseGeocode = $"{GeocodingController}ReverseGeocode";
        internal static readonly string Geocoding_Autocomplete = $"{GeocodingController}Autocomplete";
        internal static readonly string Geocoding_Location = $"{GeocodingController}Location";

        // PushNotificationController
        internal static readonly string PushNotificationController = $"{ServiceBase}PushNotification/";
        /// <summary>
        /// Resolves to &lt;base&gt;PushNotification/IndexOwnDevices.
        /// </summary>
        internal static readonly string PushNotification_IndexOwnDevices = $"{PushNotificationController}IndexOwnDevices";

        // RemoteController
        internal static readonly string RemoteController = $"{ServiceBase}Remote/";
        internal static readonly string Remote_Output = $"{RemoteController}Output";
        /// <summary>
        /// Its action part contains an inner slash, giving &lt;base&gt;Remote/Output/SN. Because
        /// its text starts with Remote_Output, any prefix match on Remote_Output also matches it.
        /// </summary>
        internal static readonly string Remote_OutputSerialNumber = $"{RemoteController}Output/SN";
        internal static readonly string Remote_Edit = $"{RemoteController}Edit";
        internal static readonly string Remote_History = $"{RemoteController}History";

        // StatusController
        internal static readonly string StatusController = $"{ServiceBase}Status/";
        /// <summary>
        /// Resolves to &lt;base&gt;Status/Transmission.
        /// </summary>
        internal static readonly string Status_Transmission = $"{StatusController}Transmission";

        // TrackController
        internal static readonly string TrackController = $"{ServiceBase}Track/";
        /// <summary>
        /// The two status fields drop the Get that the address keeps; Track_DeviceStatus resolves
        /// to &lt;base&gt;Track/GetDeviceStatus.
        /// </summary>
        internal static readonly string Track_DeviceStatus = $"{TrackController}GetDeviceStatus";
        internal static readonly string Track_DeviceLastLocation = $"{TrackController}GetDeviceLastLocation";
        internal static readonly string Track_StartDeviceTracking = $"{TrackController}StartDeviceTracking";
        internal static readonly string Track_StopDeviceTracking = $"{TrackController}StopDeviceTracking";

        // UserLoginPreferenceController
        internal static readonly string UserLoginPreferenceController = $"{ServiceBase}UserLoginPreference/";
        internal static readonly string UserLoginPreference_UpdatePushNotificationToken = $"{UserLoginPreferenceController}UpdatePushNotificationToken";
        /// <summary>
        /// The field name says Language, but the action in the address is UpdateCultureCode:
        /// &lt;base&gt;UserLoginPreference/UpdateCultureCode.
        /// </summary>
        internal static readonly string UserLoginPreference_UpdateLanguage = $"{UserLoginPreferenceController}UpdateCultureCode";

        // PreferenceController
        internal static readonly string PreferenceController = $"{ServiceBase}Preference/";
        /// <summary>
        /// Resolves to &lt;base&gt;Preference/GDD, with the segment in upper case as written.
        /// </summary>
        internal static readonly string Preference_GDD = $"{PreferenceController}GDD";

        // ImportShapeController
        internal static readonly string ImportShapeController = $"{ServiceBase}Import/Shape/";
        /// <summary>
        /// The controller prefix spans two segments, so this resolves to
        /// &lt;base&gt;Import/Shape/Inspect. The Nitro and Widget prefixes below work the same way.
        /// </summary>
        internal static readonly string ImportShape_Inspect = $"{ImportShapeController}Inspect";
        internal static readonly string ImportShape_Import = $"{ImportShapeController}Import";

        // NitroCatalogController
        internal static readonly string NitroCatalogController = $"{ServiceBase}Nitro/Catalog/";
        /// <summary>
        /// Resolves to &lt;base&gt;Nitro/Catalog/Farm, a different address from Farm_Index at
        /// &lt;base&gt;Farm/Index.
        /// </summary>
        internal static readonly string NitroCatalog_Farm = $"{NitroCatalogController}Farm";
        internal static readonly string NitroCatalog_Location = $"{NitroCatalogController}Location";
        internal static readonly string NitroCatalog_Variety = $"{NitroCatalogController}Variety";

        // NitroProbeController
        internal static readonly string NitroProbeController = $"{ServiceBase}Nitro/Probe/";
        /// <summary>
        /// Resolves to &lt;base&gt;Nitro/Probe/Index; Get, Create, Edit, Nearest, Stage and Query
        /// follow the same shape.
        /// </summary>
        internal static readonly string NitroProbe_Index = $"{NitroProbeController}Index";
        internal static readonly string NitroProbe_Get = $"{NitroProbeController}Get";
        internal static readonly string NitroProbe_Create = $"{NitroProbeController}Create";
        internal static readonly string NitroProbe_Edit = $"{NitroProbeController}Edit";
        internal static readonly string NitroProbe_Nearest = $"{NitroProbeController}Nearest";
        internal static readonly string NitroProbe_Stage = $"{NitroProbeController}Stage";
        internal static readonly string NitroProbe_Query = $"{NitroProbeController}Query";

        // WidgetCurrentController
        internal static readonly string WidgetCurrentController = $"{ServiceBase}Widget/Current/";
        /// <summary>
        /// Resolves to &lt;base&gt;Widget/Current/Device and, on the next line,
        /// &lt;base&gt;Widget/Current/Forecast, separate from the Forecast controller's addresses.
        /// </summary>
        internal static readonly string WidgetCurrent_Device = $"{WidgetCurrentController}Device";
        internal static readonly string WidgetCurrent_Forecast = $"{WidgetCurrentController}Forecast";

        /// <summary>
        /// The only address with no controller prefix: &lt;base&gt;Token, built directly from
        /// ServiceBase.
        /// </summary>
        internal static readonly string Token = $"{ServiceBase}Token";
    }
}
