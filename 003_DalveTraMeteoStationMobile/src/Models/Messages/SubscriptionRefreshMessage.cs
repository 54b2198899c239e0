/*
 * Message carrying an optional array of subscriptions that may be null.
 */
using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.Models.Messages;

internal class SubscriptionRefreshMessage
{
    public Subscription[]? Subscriptions { get; set; }
}
