/*
 * Carries an optional ID, an email, a phone and alternative contact text together with an array of
 * device IDs.
 */
namespace DalveTra.MeteoStation.Web.Models
{
    public class DeviceGroupModel
    {
        public int? ID { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public string ContactAlternative { get; set; }
        public int[] DeviceIDs { get; set; }
    }
}
