/*
 * Feeds the grant index: device quotas, a supervisor flag and a phone number.
 */
namespace DalveTra.MeteoStation.Web.Models.Grant {

    public class GrantIndexModel {
        public DeviceAccessQuotaModel[] Devices { get; set; }
        public bool IsSupervisor { get; set; }
        public string PhoneNumber { get; set; }
    }
}
