/*
 * Fetches the full farm name list from the service on every query, then filters, removes
 * duplicates and sorts it on the phone. Each name becomes a data object whose ID and text are both
 * that name.
 */
using DalveTra.MeteoStation.Mobile.Models;

namespace DalveTra.MeteoStation.Mobile.Services;

/// <summary>
/// Suggests the user's farm names that contain what was typed (any case), in name order.
/// </summary>
internal class FarmAutocompleteService : BaseService, IAutoCompleteSource
{
    public FarmAutocompleteService(string token) : base(token)
    {
    }

    public async Task<IEnumerable<IDataObject>> Query(string query)
    {
        var result = await GetAsync<IEnumerable<string>>(Urls.Farm_IndexNames);
        if (!result.Success || result.Data == null)
        {
            // A failed call or a missing list gives no suggestions instead of an error.
            return Enumerable.Empty<IDataObject>();
        }
        // An empty query keeps every non-blank name. Distinct compares case-sensitively, so "Farm"
        // and "farm" both stay.
        return result.Data
            .Where(x => !string.IsNullOrWhiteSpace(x)
                && (string.IsNullOrEmpty(query) || x.Contains(query, StringComparison.CurrentCultureIgnoreCase)))
            .Distinct()
            .OrderBy(x => x)
            .Select(x => new DataObject { ID = x, Text = x })
            .ToArray();
    }
}
