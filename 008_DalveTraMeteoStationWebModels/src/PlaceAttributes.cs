/*
 * Holds the country, locality and postal code of a place as plain strings.
 */
namespace DalveTra.MeteoStation.Web.Models
{
    public class PlaceAttributes
    {
        #region Ctor

        public PlaceAttributes()
        {
            // All three start as empty strings rather than null, so they can be read before
            // anything is assigned.
            this.Country = string.Empty;
            this.Locality = string.Empty;
            this.PostalCode = string.Empty;
        }

        #endregion

        #region Properties

        public string Country { get; set; }

        public string Locality { get; set; }

        public string PostalCode { get; set; }

        #endregion
    }
}
