/*
 * Describes one access grant on a device: an ID, the user name, notes and the granted rights.
 */
namespace DalveTra.MeteoStation.Web.Models.Grant {
    using DalveTra.MeteoStation.Web.Models.Enum;

    public class DeviceAccessModel {
        public int ID { get; set; }
        public string UserName { get; set; }
        public string Notes { get; set; }
        public GrantRight GrantRights { get; set; }
    }
}
