/*
 * Summarises a device for a measurement export list, with its ID, owner, last position, and a list
 * title and subtitle.
 */
namespace DalveTra.MeteoStation.Web.Models.ClientUserRequest {
    public class DeviceMeasurementExportModel {
        public int ID { get; set; }
        public string OwnershipName { get; set; }
        public DevicePosition LastPosition { get; set; }
        public string TicketKey { get; set; }
        public string ListItemTitle { get; set; }
        public string ListItemSubTitle { get; set; }

        public DeviceMeasurementExportModel() {
        }

        /// <summary>
        /// The title is the last position's name, or null when there is no position; the subtitle
        /// repeats the owner name. deviceModel must not be null.
        /// </summary>
        public DeviceMeasurementExportModel(DeviceModel deviceModel) {
            this.ID = deviceModel.ID;
            this.LastPosition = deviceModel.LastPosition;
            this.ListItemTitle = deviceModel.LastPosition?.Name;
            this.ListItemSubTitle = deviceModel.OwnershipName;
            this.OwnershipName = deviceModel.OwnershipName;
        }
    }
}
