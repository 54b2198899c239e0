/*
 * Carries the input for a device access grant: device IDs, a recipient user name, grant type,
 * rights, an expiry time and notes, plus a separate array of grant IDs under CancelGrantIDs.
 */
using System.ComponentModel.DataAnnotations;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Web.Models.Grant
{
    public class DeviceAccessCreateModel
    {
        public int[] DeviceIDs { get; set; }

        public int[] CancelGrantIDs { get; set; }
        public string RecipientUserName { get; set; }
        public GrantType GrantType { get; set; }
        public GrantRight GrantRights { get; set; }
        public System.DateTime Expires { get; set; }
        public string Notes { get; set; }
    }
}
