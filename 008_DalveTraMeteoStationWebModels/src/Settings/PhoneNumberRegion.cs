/*
 * Describes a phone region by its code, numeric dial prefix and display title.
 */
namespace DalveTra.MeteoStation.Web.Models.Settings
{
    public class PhoneNumberRegion
    {
        /// <summary>
        /// ISO country code.
        /// </summary>
        public string RegionCode { get; set; }

        public int DialCode { get; set; }

        public string Title { get; set; }
    }
}
