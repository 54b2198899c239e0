/*
 * Groups the recipients of one device access quota into a titled list, wrapping each as a
 * selectable item that shares one command. CreateCollection builds one group per quota and drops
 * the groups with no recipients.
 */
using DalveTra.MeteoStation.Web.Models.Grant;

namespace DalveTra.MeteoStation.Mobile.Models.MeteoStation;

public class GrantGroupListItemModel : List<SelectableListItem<KeyValuePair<int, string>>>
{
    public string Title { get; }

    public DeviceAccessQuotaModel Model { get; }

    public GrantGroupListItemModel(DeviceAccessQuotaModel model, Command<SelectableListItem<KeyValuePair<int, string>>> itemCommand)
        : base(model.Recipients.Select(x => new SelectableListItem<KeyValuePair<int, string>> { Data = x, ItemCommand = itemCommand }))
    {
        this.Model = model;
        // The title is the device's last position name, or null if any link in that chain is
        // missing.
        this.Title = model?.Device?.LastPosition?.Name;
    }

    public static List<GrantGroupListItemModel> CreateCollection(IEnumerable<DeviceAccessQuotaModel> collection, Command<SelectableListItem<KeyValuePair<int, string>>> itemCommand) => new(collection.Select(x => new GrantGroupListItemModel(x, itemCommand)).Where(x => x.Any()).ToArray());
}
