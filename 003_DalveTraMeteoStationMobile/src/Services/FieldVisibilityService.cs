using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Services.Cache;

namespace DalveTra.MeteoStation.Mobile.Services;

using DalveTra.MeteoStation.Web.Models;

internal class FieldVisibilityService : BaseService
{
    /// <summary>
    /// The key says visible, but the stored set holds the ids of hidden fields.
    /// </summary>
    private const string VisibleFieldsKey = "VisibleFields";
    private static SortedSet<int> hidden = null;
    private static object syncRoot = new();
    private static bool isInitialized = false;
    private static readonly TaskCompletionSource<bool> loaded = new(TaskCreationOptions.RunContinuationsAsynchronously);

    /// <summary>
    /// Load set of hidden fields from cache
    /// </summary>
    /// <returns></returns>
    private static async Task Initialize()
    {
        // Do this once
        bool initialize = false;
        // The flag is set under the lock, so only the first caller loads. Callers that arrive
        // during that load skip it and wait for it to finish.
        lock (syncRoot)
        {
            if (!isInitialized)
            {
                isInitialized = true;
                initialize = true;
            }
        }

        if (initialize)
        {
            try
            {
                // Load from cache
                hidden = new SortedSet<int>(await AkavacheCache.Instance.GetObject<IEnumerable<int>>(VisibleFieldsKey));
            }
            catch
            {
                // A missing or unreadable entry starts an empty set, so every field counts as
                // visible.
                hidden = new SortedSet<int>();
            }

            loaded.TrySetResult(true);
        }

        await loaded.Task;
    }

    public FieldVisibilityService(string token) : base(token)
    {
    }

    public async Task SyncVisibility(Field field)
    {
        await Initialize();

        // set flag when field is not visible
        field.IsHidden = !IsVisible(field);
    }

    public async Task SyncVisibility(IEnumerable<Field> fields)
    {
        await Initialize();

        foreach (var field in fields)
        {
            // set flag when field is not visible
            field.IsHidden = !IsVisible(field);
        }
    }

    private bool IsVisible(Field field)
    {
        // sorted set of id of hidden fields
        return IsVisible(field.ID);
    }

    private bool IsVisible(int id)
    {
        // sorted set of hidden fields
        return !hidden.Contains(id);
    }

    public async Task SetVisibility(IEnumerable<int> ids, bool isHidden)
    {
        await Initialize();

        foreach (int id in ids)
        {
            SetVisibility(id, isHidden);
        }

        // Save into cache
        await ETask.Run(() => { AkavacheCache.Instance.SetObject(VisibleFieldsKey, hidden); });
    }

    private void SetVisibility(int id, bool isHidden)
    {
        if (isHidden)
        {
            if (!hidden.Contains(id))
            {
                hidden.Add(id);
            }
        }
        else if (hidden.Contains(id))
        {
            // remove from set, if added before
            hidden.Remove(id);
        }
    }
}
