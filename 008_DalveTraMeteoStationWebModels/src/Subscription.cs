/*
 * Records one subscription: its feature, level, registration time and an expiry that may be null.
 */
using System;

namespace DalveTra.MeteoStation.Web.Models
{
    public class Subscription
    {
        #region Properties

        public Feature Feature { get; set; }

        public SubscriptionLevel Level { get; set; }

        public DateTime Registered { get; set; }

        public DateTime? Expires { get; set; }

        #endregion
    }
}
