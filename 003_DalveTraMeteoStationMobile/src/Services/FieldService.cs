/*
 * Wraps the server's field endpoints. Reads use the base service's GET helpers, and every returned
 * field or list passes through EField.Convert before callers see it. The list-with-update and
 * single-field reads also set each field's IsHidden flag from the hidden set that
 * FieldVisibilityService keeps. Writes post to the server and then drop the cached list entries.
 */
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Services.Cache;
using System.Collections.ObjectModel;

namespace DalveTra.MeteoStation.Mobile.Services;

using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Web.Models;
using EField = DalveTra.MeteoStation.Mobile.Extensions.EField;

internal class FieldService : BaseService
{
    public FieldService(string token)
        : base(token)
    {
    }

    /// <summary>
    /// Returns null when no status or no data came back, and otherwise the converted list.
    /// </summary>
    public async Task<ObservableCollection<Field>> Index()
    {
        var statusModel = await GetAsync<ObservableCollection<Field>>(Urls.Field_Index, allowCache: true);
        if (statusModel?.Data != null)
        {
            EField.Convert(statusModel.Data);
        }

        return statusModel?.Data;
    }

    public IEnumerable<Task<StatusModel<ObservableCollection<Field>>>> IndexWithUpdate(bool withStatistics = true, bool allowCache = true)
    {
        cacheExpiration = TimeSpan.MaxValue;

        string url = withStatistics ? Urls.Field_IndexStatistics : Urls.Field_Index;
        // With the cache allowed, the update helper can yield more than one task for the URL, and
        // each gets the same post-processing. Without it, a single task goes straight to the
        // service.
        var tasks = (allowCache ? GetAsyncWithUpdate<ObservableCollection<Field>>(url) : new[] { GetAsyncFromService<ObservableCollection<Field>>(url) }).ToArray();
        // The final ToArray creates every continuation at once, so each result is converted and
        // synced when its task finishes. Unwrap turns the async continuation back into a task of
        // the status model.
        return tasks.Select(task => task.ContinueWith(async t =>
        {
            var result = await t;
            if (result?.Data != null)
            {
                EField.Convert(result.Data);

                // 2022-06-07: synchronize Field.IsHidden field with FieldVisibilityService cache
                using (var service = new FieldVisibilityService(BearerToken))
                {
                    await service.SyncVisibility(result.Data);
                }
            }

            return result;
        }).Unwrap()).ToArray();
    }

    private string GetStatisticsUrl(int id)
    {
        return $"{Urls.Field_GetStatistics}/{id}";
    }

    public async Task<StatusModel<Field>> Get(int id)
    {
        // Reads one field through the statistics URL, so id 5 gives Field_GetStatistics followed
        // by "/5". It applies the same convert-then-sync step as the list.
        return await GetAsync<Field>(GetStatisticsUrl(id), allowCache: true).ContinueWith(async t =>
        {
            var result = await t;
            if (result?.Data != null)
            {
                EField.Convert(result.Data);

                // 2022-06-07: synchronize Field.IsHidden field with FieldVisibilityService cache
                using (var service = new FieldVisibilityService(BearerToken))
                {
                    await service.SyncVisibility(result.Data);
                }
            }

            return result;
        }).Unwrap();
    }

    public async Task<StatusModel<Field>> Create(Field field)
    {
        var result = await PostAsync<Field>(Urls.Field_Create, field);
        InvalidateCache();
        return result;
    }

    public async Task<StatusModel<Field>> Edit(Field field)
    {
        var result = await PostAsync<Field>(Urls.Field_Edit, field);
        // Besides the two list entries, this clears the statistics entry for the field's ID, so a
        // following Get fetches it again.
        InvalidateCache(field.ID);
        return result;
    }

    public async Task<StatusModel> Delete(int id)
    {
        var result = await PostAsync(Urls.Field_Delete, id, string.Empty);
        InvalidateCache();
        return result;
    }

    public async Task<StatusModel<Field>> DeleteSeason(int id, int startYear)
    {
        // With id 7 and startYear 2021, this joins to Field_Delete followed by
        // "/7/?startYear=2021".
        string url = string.Join("/", Urls.Field_Delete, id, $"?{nameof(startYear)}={startYear}");
        var result = await PostAsync<Field>(url, string.Empty);
        InvalidateCache();
        return result;
    }

    private void InvalidateCache(int? id = null)
    {
        if (id.HasValue)
        {
            AkavacheCache.Instance.Invalidate(GetStatisticsUrl(id.Value));
        }

        AkavacheCache.Instance.Invalidate(Urls.Field_Index);
        AkavacheCache.Instance.Invalidate(Urls.Field_IndexStatistics);
    }
}
