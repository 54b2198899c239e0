/*
 * Asynchronously returns data objects that match a query string, for autocomplete.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DalveTra.MeteoStation.Mobile.Models
{
    public interface IAutoCompleteSource
    {
        Task<IEnumerable<IDataObject>> Query(string query);
    }
}
