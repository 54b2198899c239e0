using DalveTra.MeteoStation.Web.Models.Enum;
using System;
using System.Linq;

namespace DalveTra.MeteoStation.Web.Models
{
    /// <summary>
    /// Per-device summary showing ownership, location, calibration and connectivity for the current
    /// user.
    /// </summary>
    public class DeviceConfigurationSummary
    {
        public int DeviceID { get; set; }
        /// <summary>
        /// Device serial number (Tag from ST file)
        /// </summary>
        public string SerialNumber { get; set; }
        /// <summary>
        /// Serial number from the hardware sticker
        /// </summary>
        public string MainboardSerialNumber { get; set; }
        /// <summary>
        /// If the device has been revoked at least of its access at least for one client forever.
        /// </summary>
        public bool IsSuspended { get; set; }
        public string SupportEmail { get; set; }
        public string SupportPhone { get; set; }
        public bool IsSharingData { get; set; }
        /// <summary>
        /// Name of the current grantee, owner or inherited group
        /// </summary>
        public string DeviceOwnershipName { get; set; }
        public bool HasLocation { get; set; }
        public Location LocationPoint { get; set; }
        public string LocationName { get; set; }
        public bool IsCalibrated { get; set; }
        public DeviceCalibration Calibration { get; set; }
        /// <summary>
        /// Sensors reported for the device.
        /// </summary>
        public SensorIdentifier[] Sensors { get; set; }
        public bool HasTracker { get; set; }
        public TrackerLocation TrackerLocation { get; set; }
        /// <summary>
        /// True if the logged user has supervised access to the device, or if is clear of any user (is not shared and has no grantee nor owner)
        /// </summary>
        public bool CanTransferOwnership { get; set; }
        /// <summary>
        /// True timestamp of telemetry from the last transmission
        /// </summary>
        public DateTimeOffset? LastTransmission { get; set; }
        public NetworkConnectionSettings Network { get; set; }
    }
}
