/*
 * Sorts devices into named groups for a grouped list: owned, shared, subscription and everything
 * else. GetAllGroups partitions the devices and builds each group through GetGroup, which orders
 * the members by the name of their last position. GetGroups drops the empty groups, and
 * FromDevices collects the result into an observable collection. GetGroupKey gives the group title
 * for a single device on its own.
 */
using DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Utility.Comparers;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Enum;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

namespace DalveTra.MeteoStation.Mobile.Models
{
    public class DeviceListGroup : ListGroup<DeviceModel>
    {
        public static string GetGroupKey(DeviceModel item)
        {
            // Ownership takes precedence over grant type. A null item, or a grant type other than
            // Subscription or Shared, falls through to the Other title.
            if (item?.IsOwned == true)
            {
                return AppResources.DeviceGroupOwn;
            }
            if (item != null)
            {
                switch (item.GrantType)
                {
                    case GrantType.Subscription:
                        return AppResources.DeviceGroupSubscription;
                    case GrantType.Shared:
                        return AppResources.DeviceGroupShared;
                }
            }
            return AppResources.DeviceGroupOther;
        }

        public static DeviceListGroup GetGroup(IEnumerable<DeviceModel> items, string key, CultureInfo culture)
        {
            // A null sequence becomes an empty group instead of failing.
            items = items ?? Enumerable.Empty<DeviceModel>();
            if (culture != null)
            {
                // With a culture, names are compared by InvariantAfterNativeComparer for that
                // culture; without one, OrderBy uses the default string comparer. Devices without
                // LastPosition are sorted by a null name.
                var comparer = new InvariantAfterNativeComparer(culture);
                items = items.OrderBy(x => x.LastPosition?.Name, comparer);
            }
            else
            {
                items = items.OrderBy(x => x.LastPosition?.Name);
            }
            return new DeviceListGroup(key, items);
        }

        public static IEnumerable<DeviceListGroup> GetAllGroups(IEnumerable<DeviceModel> items, CultureInfo culture)
        {
            // This is an iterator, so the partitioning runs only when the result is enumerated,
            // and runs again on each enumeration. items must not be null here.
            var own = new List<DeviceModel>();
            var shared = new List<DeviceModel>();
            var subscription = new List<DeviceModel>();
            var other = new List<DeviceModel>();
            foreach(var item in items)
            {
                if (item == null)
                {
                    continue;
                }
                // own
                if (item.IsOwned)
                {
                    own.Add(item);
                    continue;
                }
                // shared
                if (item.GrantType == GrantType.Shared || item.GrantType == GrantType.Administrate)
                {
                    // Devices with Administrate access are listed together with the shared ones.
                    shared.Add(item);
                    continue;
                }
                // subscription
                if (item.GrantType == GrantType.Subscription)
                {
                    subscription.Add(item);
                    continue;
                }
                other.Add(item);
                continue;
            }
            // Four groups are always yielded in this fixed order, empty ones included. The owned
            // group uses the MenuMyMeteostations title.
            yield return GetGroup(own, AppResources.MenuMyMeteostations, culture);
            yield return GetGroup(shared, AppResources.DeviceGroupShared, culture);
            yield return GetGroup(subscription, AppResources.DeviceGroupSubscription, culture);
            yield return GetGroup(other, AppResources.DeviceGroupOther, culture);
        }

        public static IEnumerable<DeviceListGroup> GetGroups(IEnumerable<DeviceModel> items, CultureInfo culture)
        {
            // Any enumerates each group, so groups with no devices are left out.
            return GetAllGroups(items, culture).Where(g => g.Any());
        }

        public DeviceListGroup()
        {
            
        }
        public DeviceListGroup(string groupName, IEnumerable<DeviceModel> items)
            : base(groupName, items)
        {

        }

        public static ObservableCollection<DeviceListGroup> FromDevices(IEnumerable<DeviceModel> devices, CultureInfo culture)
        {
            // Building the collection runs the iterator once, so later changes to devices are not
            // reflected in it.
            return new ObservableCollection<DeviceListGroup>(GetGroups(devices, culture));
        }
    }
}
