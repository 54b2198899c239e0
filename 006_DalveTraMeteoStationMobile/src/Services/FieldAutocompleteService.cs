/*
 * Answers autocomplete queries from a fixed in-memory list: the query text is ignored, and each of
 * the two strings becomes a data object with an empty ID and the string as its text.
 */
using DalveTra.MeteoStation.Mobile.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace DalveTra.MeteoStation.Mobile.Services
{
    class FieldAutocompleteService : BaseService, IAutoCompleteSource
    {
        public FieldAutocompleteService(string token) : base(token) { }

        public async Task<IEnumerable<IDataObject>> Query(string query)
        {
            return (await Mock()).Data.Select(x => new DataObject { ID = string.Empty, Text = x });
        }

        /// <summary>
        /// Builds a successful status directly, with no network or cache access.
        /// </summary>
        private async Task<StatusModel<ObservableCollection<string>>> Mock()
        {
            return new StatusModel<ObservableCollection<string>> { Success = true, Data = new ObservableCollection<string> { "tuk", "tam" } };
        }
    }
}
