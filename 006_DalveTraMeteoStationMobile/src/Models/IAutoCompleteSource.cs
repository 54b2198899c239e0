/*
 * Contract for an asynchronous search that returns data objects matching a query string.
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
