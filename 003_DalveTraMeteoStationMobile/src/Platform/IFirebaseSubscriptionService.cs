/*
 * Firebase messaging wrapper that fetches the device token and subscribes to or unsubscribes from
 * topics.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DalveTra.MeteoStation.Mobile.Platform;

public interface IFirebaseSubscriptionService
{
    Task<string> GetTokenAsync();
    void SubscribeToTopics(IEnumerable<string> topics);
    void UnsubscribeFromTopics(IEnumerable<string> topics);
}
