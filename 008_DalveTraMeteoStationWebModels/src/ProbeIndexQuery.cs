/*
 * Wraps a single probe access filter as a query object.
 */
namespace DalveTra.MeteoStation.Web.Models
{
    public class ProbeIndexQuery
    {
        #region Properties

        public ProbeAccessFilter Access { get; set; }

        #endregion
    }
}
