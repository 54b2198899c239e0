/*
 * Creates, reads, edits and cancels device access grants on the server, and lists grant devices
 * through the cached GET helper with a ten-second expiration. Each write drops the cached device
 * list first, so the next IndexDevices call goes back to the server.
 */
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Services.Cache;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Grant;

namespace DalveTra.MeteoStation.Mobile.Services;

internal class GrantService : BaseService
{
    public GrantService(string token)
        : base(token)
    {
        // Give a chance to refresh data sooner
        cacheExpiration = TimeSpan.FromSeconds(10);
    }

    public async Task<StatusModel> Create(DeviceAccessCreateModel model)
    {
        // Invalidation comes before the post, so the cached list is dropped even when the request
        // fails.
        InvalidateCache();

        return await PostAsync(Urls.Grant_Create, model);
    }

    public async Task<StatusModel<DeviceAccessModel>> Get(int id)
    {
        return await GetAsync<DeviceAccessModel>(Urls.Grant_Get, id);
    }

    public async Task<StatusModel> Edit(DeviceAccessModel model)
    {
        InvalidateCache();

        return await PostAsync(Urls.Grant_Edit, model.ID, model);
    }

    public async Task<StatusModel> Cancel(IEnumerable<int> ids)
    {
        InvalidateCache();

        return await PostAsync(Urls.Grant_Cancel, ids);
    }

    public async Task<GrantIndexModel> IndexDevices()
    {
        var status = await GetAsync<GrantIndexModel>(Urls.Grant_IndexDevices, allowCache: true);
        return status.Data;
    }

    private void InvalidateCache()
    {
        AkavacheCache.Instance.Invalidate(Urls.Grant_IndexDevices);
    }
}
