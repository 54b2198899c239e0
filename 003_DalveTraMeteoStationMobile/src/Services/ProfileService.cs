/*
 * Answers whether the account may use each app feature, using a feature-subscription list fetched
 * once and kept in static fields shared by every instance; it also reads, writes and deletes the
 * user's profile. Each Is...Allowed method returns its static flag if one is set. Otherwise it
 * goes through the private IsFeatureAllowed, which first calls EnsureReadyAsync to load the list
 * under a one-slot semaphore, and then stores the answer. ForceRefreshAsync reloads the list,
 * clears every flag and broadcasts the new list, while Reset only clears the cache.
 */
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Models.Messages;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Settings;
using CommunityToolkit.Mvvm.Messaging;

namespace DalveTra.MeteoStation.Mobile.Services
{
    /// <summary>
    /// Every cache field is static, so all instances share one subscription list and one set of
    /// flags, whatever token each was built with.
    /// </summary>
    internal class ProfileService(string token) : BaseService(token)
    {
        /// <summary>
        /// Gives the feature-subscriptions URL a 90-day entry in the base class's TTLs table; the
        /// profile URL has no entry here.
        /// </summary>
        protected override Dictionary<string, TimeSpan> TTLs { get; } = new()
        {
            [Urls.ClientUser_GetFeatureSubscriptions] = TimeSpan.FromDays(90)
        };

        /// <summary>
        /// Reads the contact preference from the profile endpoint and returns only Data, dropping
        /// the rest of the status.
        /// </summary>
        public async Task<ContactPreferenceModel?> GetContactPreference()
        {
            var result = await GetAsync<ContactPreferenceModel>(Urls.ClientUser_Profile);
            return result.Data;
        }

        public async Task<StatusModel<ContactPreferenceModel?>> SetContactPreference(ContactPreferenceModel model)
        {
            // Drops the cached profile entry before posting, so a later GetContactPreference does
            // not hand back the preference from before this change.
            await cache.Invalidate(Urls.ClientUser_Profile);

            return await PostAsync<ContactPreferenceModel?>(Urls.ClientUser_Profile, model);
        }

        public async Task<StatusModel> Delete()
        {
            // The cast gives null a type so the call binds to one PostAsync overload; the delete
            // request carries no model and clears none of the static feature flags.
            return await PostAsync(Urls.Account_Delete, (object)null);
        }

        /// <summary>
        /// Clears every cached flag and the subscription list, so the next check of any feature
        /// loads again through EnsureReadyAsync. It does not take the semaphore.
        /// </summary>
        public static void Reset()
        {
            isFieldFeatureAllowed               = null;
            isMapDeviceMeasurementSelectorAllowed  = null;
            isMapDeviceMeasurementSelectorFullAllowed = null;
            isExportDeviceMeasurementsAllowed   = null;
            isShareFeatureAllowed               = null;
            isAlarmsFeatureAllowed              = null;
            isImportFieldsShapeAllowed          = null;
            isNitrogenUptakeAllowed             = null;
            isNitrogenRecommendationYieldAllowed = null;
            isNitrogenRecommendationDemoAllowed = null;
            isNitrogenRecommendationSupervisionAllowed = null;
            isChlorophyllSourceOtherSelectionFeatureAllowed = null;
            isFertilizingFeatureAllowed = null;
            isSpadUnitAllowed = null;
            subscriptions                       = null;
        }

        /// <summary>
        /// Fire-and-forget reload: runs ForceRefreshAsync on a new instance for the given token and
        /// disposes that instance when the refresh ends. The caller gets no result to await.
        /// </summary>
        public static void TriggerRefresh(string token)
        {
            ETask.Run(async () =>
            {
                using var service = new ProfileService(token);
                await service.ForceRefreshAsync();
            });
        }
        /// <summary>
        /// Waits without limit for the semaphore and reloads even when a list is already loaded. On
        /// success it sends SubscriptionRefreshMessage with the new array through the default
        /// weak-reference messenger; on failure nothing is sent and the old flags stay.
        /// </summary>
        public async Task<bool> ForceRefreshAsync()
        {
            var result = await EnsureReadyAsync(reset: true);
            if (result)
            {
                WeakReferenceMessenger.Default.Send(new SubscriptionRefreshMessage { Subscriptions = subscriptions });
            }

            return result;
        }

        /// <summary>
        /// Returns false when the semaphore is not acquired within millisecondsTimeout (-1 waits
        /// forever) or when a needed load returns no data. Otherwise it returns true, including
        /// when the list was already loaded and nothing was fetched. A caller waiting behind a
        /// loader finds subscriptions set and returns without a second request.
        /// </summary>
        public async Task<bool> EnsureReadyAsync(int millisecondsTimeout = -1, bool reset = false)
        {
            if (!await semaphoreSlim.WaitAsync(millisecondsTimeout))
            {
                return false;
            }

            try
            {
                if (reset || subscriptions == null)
                {
                    var result = await GetServiceOrCacheAsync<Subscription[]>(Urls.ClientUser_GetFeatureSubscriptions);

                    if (result.Data == null)
                    {
                        return false;
                    }

                    // Flags are cleared only after a successful fetch, so a failed refresh leaves
                    // the previous list and cached answers in place. Reset also nulls
                    // subscriptions, which the next line replaces at once.
                    if (reset)
                    {
                        Reset();
                    }

                    subscriptions = result.Data;
                }
            }
            finally
            {
                // Released in finally so that the early return on missing data, and any exception
                // from the fetch, still free the single slot.
                semaphoreSlim.Release();
            }

            return true;
        }

        /// <summary>
        /// Ignores whether EnsureReadyAsync succeeded: if no list was ever loaded it returns null,
        /// which callers treat as not yet known. A feature is allowed when some entry has that
        /// feature at the given level or above, with Subscriber as the default level. For example,
        /// an entry {Alarms, Subscriber} makes Alarms true, and an empty array gives false.
        /// </summary>
        private async Task<bool?> IsFeatureAllowed(Feature feature, SubscriptionLevel? level = null, int millisecondsTimeout = -1)
        {
            await EnsureReadyAsync(millisecondsTimeout);
            return subscriptions?.Any(x => x.Feature == feature && x.Level >= (level ?? SubscriptionLevel.Subscriber));
        }

        /// <summary>
        /// Applies the same rule to an array the caller supplies, with no loading or caching; a
        /// null array gives null.
        /// </summary>
        public static bool? IsFeatureAllowed(Subscription[]? subscriptions, Feature feature, SubscriptionLevel? level = null)
        {
            return subscriptions?.Any(x => x.Feature == feature && x.Level >= (level ?? SubscriptionLevel.Subscriber));
        }

        /// <summary>
        /// The Is...Allowed methods below share one pattern: a set flag answers at once, and
        /// otherwise the result of IsFeatureAllowed is stored. The == true maps null to false for
        /// the caller, while the stored null lets a later call try again.
        /// </summary>
        public async Task<bool> IsFieldFeatureAllowed()
        {
            if (isFieldFeatureAllowed != null)
            {
                return isFieldFeatureAllowed.Value;
            }
            else
            {
                return (isFieldFeatureAllowed = await IsFeatureAllowed(Feature.Fields)) == true;
            }
        }


        /// <summary>
        /// Checks the full selector first, so an account with both features gets
        /// MapDeviceMeasurementSelectorFull; it returns None when neither is allowed.
        /// </summary>
        public async Task<Feature> GetMapDeviceMeasurementSelector()
        {
            if (await IsMapDeviceMeasurementSelectorFullAllowed())
            {
                return Feature.MapDeviceMeasurementSelectorFull;
            }
            else if (await IsMapDeviceMeasurementSelectorAllowed())
            {
                return Feature.MapDeviceMeasurementSelector;
            }
            else
            {
                return Feature.None;
            }
        }

        public async Task<bool> IsMapDeviceMeasurementSelectorAllowed()
        {
            if (isMapDeviceMeasurementSelectorAllowed != null)
            {
                return isMapDeviceMeasurementSelectorAllowed.Value;
            }
            else
            {
                return (isMapDeviceMeasurementSelectorAllowed = await IsFeatureAllowed(Feature.MapDeviceMeasurementSelector)) == true;
            }
        }

        public async Task<bool> IsMapDeviceMeasurementSelectorFullAllowed()
        {
            if (isMapDeviceMeasurementSelectorFullAllowed != null)
            {
                return isMapDeviceMeasurementSelectorFullAllowed.Value;
            }
            else
            {
                return (isMapDeviceMeasurementSelectorFullAllowed = await IsFeatureAllowed(Feature.MapDeviceMeasurementSelectorFull)) == true;
            }
        }

        public async Task<bool> IsExportDeviceMeasurementsFeatureAllowed()
        {
            if (isExportDeviceMeasurementsAllowed != null)
            {
                return isExportDeviceMeasurementsAllowed.Value;
            }
            else
            {
                return (isExportDeviceMeasurementsAllowed = await IsFeatureAllowed(Feature.ExportDeviceMeasurements)) == true;
            }
        }
        public async Task<bool> IsShareFeatureAllowed()
        {
            if (isShareFeatureAllowed != null)
            {
                return isShareFeatureAllowed.Value;
            }
            else
            {
                // The share check is backed by the DeviceAccessGrants subscription.
                return (isShareFeatureAllowed = await IsFeatureAllowed(Feature.DeviceAccessGrants)) == true;
            }
        }
        public async Task<bool> IsAlarmsFeatureAllowed()
        {
            if (isAlarmsFeatureAllowed != null)
            {
                return isAlarmsFeatureAllowed.Value;
            }
            else
            {
                return (isAlarmsFeatureAllowed = await IsFeatureAllowed(Feature.Alarms)) == true;
            }
        }
        public async Task<bool> IsImportFieldsShapeFeatureAllowed()
        {
            if (isImportFieldsShapeAllowed != null)
            {
                return isImportFieldsShapeAllowed.Value;
            }
            else
            {
                return (isImportFieldsShapeAllowed = await IsFeatureAllowed(Feature.ImportFieldsShape)) == true;
            }
        }
        public async Task<bool> IsNitrogenUptakeAllowedFeatureAllowed()
        {
            if (isNitrogenUptakeAllowed != null)
            {
                return isNitrogenUptakeAllowed.Value;
            }
            else
            {
                return (isNitrogenUptakeAllowed = await IsFeatureAllowed(Feature.NitrogenUptakeObservations)) == true;
            }
        }
        /// <summary>
        /// Not cached, so each call goes through EnsureReadyAsync; the level threshold is Demo
        /// instead of the default Subscriber.
        /// </summary>
        public async Task<bool> IsNitrogenUptakeObservationWithoutFertilizingAllowed()
        {
            return (await IsFeatureAllowed(Feature.NitrogenUptakeObservationWithoutFertilizing, SubscriptionLevel.Demo)) == true;
        }

        public async Task<bool> IsNitrogenRecommendationYieldFeatureAllowed()
        {
            if (isNitrogenRecommendationYieldAllowed != null)
            {
                return isNitrogenRecommendationYieldAllowed.Value;
            }
            else
            {
                return (isNitrogenRecommendationYieldAllowed = await IsFeatureAllowed(Feature.NitrogenRecommendationYield)) == true;
            }
        }

        /// <summary>
        /// After IsFeatureAllowed finds a match at Subscriber or above, the cached answer comes
        /// from the level of the first entry for this feature. Any other result, including null
        /// when no list could load, is cached as false until Reset, unlike the single-step checks,
        /// which leave null so the next call retries.
        /// </summary>
        public async Task<bool> IsNitrogenRecommendationDemoFeatureAllowed()
        {
            if (isNitrogenRecommendationDemoAllowed != null)
            {
                return isNitrogenRecommendationDemoAllowed.Value;
            }
            else
            {
                var value = await IsFeatureAllowed(Feature.NitrogenRecommendationDemo);
                if (value == true)
                {
                    var one = subscriptions?.FirstOrDefault(x => x.Feature == Feature.NitrogenRecommendationDemo);
                    return (isNitrogenRecommendationDemoAllowed = one?.Level >= SubscriptionLevel.Subscriber) == true;
                }
                else
                {
                    return (isNitrogenRecommendationDemoAllowed = false) == true;
                }
            }
        }

        /// <summary>
        /// Uses the same two-step check and the same caching of false as the demo check, here for
        /// the supervision feature.
        /// </summary>
        public async Task<bool> IsNitrogenRecommendationSupervisionAllowed()
        {
            if (isNitrogenRecommendationSupervisionAllowed != null)
            {
                return isNitrogenRecommendationSupervisionAllowed.Value;
            }
            else
            {
                var value = await IsFeatureAllowed(Feature.NitrogenRecommendationSupervision);
                if (value == true)
                {
                    var one = subscriptions?.FirstOrDefault(x => x.Feature == Feature.NitrogenRecommendationSupervision);
                    return (isNitrogenRecommendationSupervisionAllowed = one?.Level >= SubscriptionLevel.Subscriber) == true;
                }
                else
                {
                    return (isNitrogenRecommendationSupervisionAllowed = false) == true;
                }
            }
        }

        public async Task<bool> IsChlorophyllSourceOtherSelectionFeatureAllowed()
        {
            if (isChlorophyllSourceOtherSelectionFeatureAllowed != null)
            {
                return isChlorophyllSourceOtherSelectionFeatureAllowed.Value;
            }
            else
            {
                // Waits at most one second for the semaphore. If it times out before any list is
                // loaded, the answer is false for now, and because null is stored the check runs
                // again on the next call.
                return (isChlorophyllSourceOtherSelectionFeatureAllowed = await IsFeatureAllowed(Feature.ChlorophyllSourceOther, millisecondsTimeout: 1000)) == true;
            }
        }
        /// <summary>
        /// When the answer is unknown (timeout or no list), fallbackValue is returned and the flag
        /// stays null so a later call retries; a known answer is cached.
        /// </summary>
        public async Task<bool> IsFertilizingFeatureAllowed(int millisecondsTimeout = -1, bool fallbackValue = false)
        {
            if (isFertilizingFeatureAllowed != null)
            {
                return isFertilizingFeatureAllowed.Value;
            }
            else
            {
                return (isFertilizingFeatureAllowed = await IsFeatureAllowed(Feature.Fertilizing, millisecondsTimeout: millisecondsTimeout)) ?? fallbackValue;
            }
        }

        /// <summary>
        /// Same timeout and fallback behaviour as IsFertilizingFeatureAllowed, applied to
        /// SpadUnitAccess.
        /// </summary>
        public async Task<bool> IsSpadUnitFeatureAllowed(int millisecondsTimeout = -1, bool fallbackValue = false)
        {
            if (isSpadUnitAllowed != null)
            {
                return isSpadUnitAllowed.Value;
            }
            else
            {
                return (isSpadUnitAllowed = await IsFeatureAllowed(Feature.SpadUnitAccess, millisecondsTimeout: millisecondsTimeout)) ?? fallbackValue;
            }
        }


        /// <summary>
        /// Per-feature answers: null means not yet determined, and true or false stays cached until
        /// Reset or a forced refresh.
        /// </summary>
        static bool? isFieldFeatureAllowed = null;
        static bool? isMapDeviceMeasurementSelectorAllowed = null;
        static bool? isMapDeviceMeasurementSelectorFullAllowed = null;
        static bool? isExportDeviceMeasurementsAllowed = null;
        static bool? isShareFeatureAllowed = null;
        static bool? isAlarmsFeatureAllowed = null;
        static bool? isImportFieldsShapeAllowed = null;
        static bool? isNitrogenUptakeAllowed = null;
        static bool? isNitrogenRecommendationYieldAllowed = null;
        static bool? isNitrogenRecommendationDemoAllowed = null;
        static bool? isNitrogenRecommendationSupervisionAllowed = null;
        static bool? isChlorophyllSourceOtherSelectionFeatureAllowed = null;
        static bool? isFertilizingFeatureAllowed = null;
        static bool? isSpadUnitAllowed = null;
        /// <summary>
        /// The last list that was fetched successfully; it is null until the first load succeeds
        /// and after Reset.
        /// </summary>
        static Subscription[]? subscriptions = null;
        /// <summary>
        /// One slot, so across all instances at most one EnsureReadyAsync runs its check-and-load
        /// at a time.
        /// </summary>
        static SemaphoreSlim semaphoreSlim = new SemaphoreSlim(1, 1);
    }
}
