/*
 * Answers whether the current user may use each app feature, and reads and saves the user's
 * contact preference. Every feature check goes through IsFeatureAllowed, which loads the
 * subscription list once, under a one-slot semaphore, and keeps it in a static field shared by all
 * instances. Each public check then keeps its own answer in a static nullable field. A non-null
 * answer is reused for the rest of the process. A null answer (a timeout or no data) is stored as
 * null, so that call returns false and the next call asks again.
 */
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace DalveTra.MeteoStation.Mobile.Services
{
    internal class ProfileService : BaseService
    {
        /// <summary>
        /// Cached answers, one per feature, shared by every ProfileService instance; null means not
        /// yet known, so the matching getter will look the feature up again.
        /// </summary>
        private static bool? isFieldFeatureAllowed = null;
        private static bool? isMapDeviceMeasurementSelectorAllowed = null;
        private static bool? isMapDeviceMeasurementSelectorFullAllowed = null;
        private static bool? isExportDeviceMeasurementsAllowed = null;
        private static bool? isShareFeatureAllowed = null;
        private static bool? isAlarmsFeatureAllowed = null;
        private static bool? isImportFieldsShapeAllowed = null;
        private static bool? isNitrogenRecommendationYieldAllowed = null;
        private static bool? isNitrogenRecommendationDemoAllowed = null;
        private static bool? isChlorophyllSourceOtherSelectionFeatureAllowed = null;

        /// <summary>
        /// Only IsFeatureAllowed assigns this, and only while it is null, so the first successful
        /// load is kept for the rest of the process regardless of the token an instance was built
        /// with.
        /// </summary>
        private static Subscription[] subscriptions = null;
        /// <summary>
        /// Initial and maximum count of 1, so only one caller at a time can test and fill the
        /// subscriptions field; others wait or time out.
        /// </summary>
        private static SemaphoreSlim semaphoreSlim = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Only the feature-subscription URL gets an entry here, with a 90-day lifetime.
        /// </summary>
        protected override Dictionary<string, TimeSpan> TTLs { get; } = new Dictionary<string, TimeSpan>
        {
            { Urls.ClientUser_GetFeatureSubscriptions, TimeSpan.FromDays(90)},
        };

        public ProfileService(string token) : base(token)
        {
        }

        /// <summary>
        /// Only the Data of the response is returned; its success flag and message are dropped.
        /// </summary>
        public async Task<ContactPreferenceModel> GetContactPreference()
        {
            var response = await GetAsync<ContactPreferenceModel>(Urls.ClientUser_Profile, true);
            return response.Data;
        }

        public async Task<StatusModel<ContactPreferenceModel>> SetContactPreference(ContactPreferenceModel model)
        {
            //invalidates the profile cache
            await cache.Invalidate(Urls.ClientUser_Profile);

            // Invalidating before the post means the next GetContactPreference skips the cached
            // profile even if this post fails.
            return await PostAsync(Urls.ClientUser_Profile, model);
        }

        /// <summary>
        /// Returns null when the semaphore is not obtained within millisecondsTimeout or when the
        /// loaded data is null. Otherwise it returns true if any subscription has this feature at a
        /// level of at least Allow, and false otherwise, including for an empty array.
        /// </summary>
        private async Task<bool?> IsFeatureAllowed(Feature feature, int millisecondsTimeout = Timeout.Infinite)
        {
            // With the default Timeout.Infinite the wait never gives up; with 1000 it returns
            // false after one second, and the method then returns null.
            if (!await semaphoreSlim.WaitAsync(millisecondsTimeout))
                return null;

            try
            {
                if (subscriptions is null)
                {
                    var statusModel = await GetServiceOrCacheAsync<Subscription[]>(Urls.ClientUser_GetFeatureSubscriptions);

                    // Returning here still runs the finally block, and subscriptions stays null,
                    // so the next caller tries the load again.
                    if (statusModel.Data is null)
                        return null;

                    subscriptions = statusModel.Data;
                }
            }
            finally
            {
                semaphoreSlim.Release();
            }

            // Read after the semaphore is released; this is sound only because the field is never
            // changed once it is non-null.
            return subscriptions?.Any(x => x.Feature == feature && x.Level >= SubscriptionLevel.Allow);
        }

        /// <summary>
        /// Returns false, not an error, when the lookup yields null, and does not cache that
        /// result, so only a definite true or false stops later lookups.
        /// </summary>
        public async Task<bool> IsFieldFeatureAllowed()
        {
            if (isFieldFeatureAllowed.HasValue)
                return isFieldFeatureAllowed.Value;

            isFieldFeatureAllowed = await IsFeatureAllowed(Feature.Field);

            return isFieldFeatureAllowed.GetValueOrDefault();
        }

        /// <summary>
        /// This checks Feature.MapDeviceIndexAvailable; the Full variant below is the one that
        /// checks Feature.MapDeviceMeasurementSelector.
        /// </summary>
        public async Task<bool> IsMapDeviceMeasurementSelectorAllowed()
        {
            if (isMapDeviceMeasurementSelectorAllowed.HasValue)
                return isMapDeviceMeasurementSelectorAllowed.Value;

            isMapDeviceMeasurementSelectorAllowed = await IsFeatureAllowed(Feature.MapDeviceIndexAvailable);

            return isMapDeviceMeasurementSelectorAllowed.GetValueOrDefault();
        }

        public async Task<bool> IsMapDeviceMeasurementSelectorFullAllowed()
        {
            if (isMapDeviceMeasurementSelectorFullAllowed.HasValue)
                return isMapDeviceMeasurementSelectorFullAllowed.Value;

            isMapDeviceMeasurementSelectorFullAllowed = await IsFeatureAllowed(Feature.MapDeviceMeasurementSelector);

            return isMapDeviceMeasurementSelectorFullAllowed.GetValueOrDefault();
        }

        public async Task<bool> IsExportDeviceMeasurementsFeatureAllowed()
        {
            if (isExportDeviceMeasurementsAllowed.HasValue)
                return isExportDeviceMeasurementsAllowed.Value;

            isExportDeviceMeasurementsAllowed = await IsFeatureAllowed(Feature.ExportDeviceMeasurements);

            return isExportDeviceMeasurementsAllowed.GetValueOrDefault();
        }

        public async Task<bool> IsShareFeatureAllowed()
        {
            if (isShareFeatureAllowed.HasValue)
                return isShareFeatureAllowed.Value;

            isShareFeatureAllowed = await IsFeatureAllowed(Feature.Share);

            return isShareFeatureAllowed.GetValueOrDefault();
        }

        public async Task<bool> IsAlarmsFeatureAllowed()
        {
            if (isAlarmsFeatureAllowed.HasValue)
                return isAlarmsFeatureAllowed.Value;

            isAlarmsFeatureAllowed = await IsFeatureAllowed(Feature.Alarms);

            return isAlarmsFeatureAllowed.GetValueOrDefault();
        }

        public async Task<bool> IsImportFieldsShapeFeatureAllowed()
        {
            if (isImportFieldsShapeAllowed.HasValue)
                return isImportFieldsShapeAllowed.Value;

            isImportFieldsShapeAllowed = await IsFeatureAllowed(Feature.ImportFieldsShape);

            return isImportFieldsShapeAllowed.GetValueOrDefault();
        }

        public async Task<bool> IsNitrogenRecommendationYieldFeatureAllowed()
        {
            if (isNitrogenRecommendationYieldAllowed.HasValue)
                return isNitrogenRecommendationYieldAllowed.Value;

            isNitrogenRecommendationYieldAllowed = await IsFeatureAllowed(Feature.NitrogenRecommendationYield);

            return isNitrogenRecommendationYieldAllowed.GetValueOrDefault();
        }

        public async Task<bool> IsNitrogenRecommendationDemoFeatureAllowed()
        {
            if (isNitrogenRecommendationDemoAllowed.HasValue)
                return isNitrogenRecommendationDemoAllowed.Value;

            //En el caso de que sea DEMO, se activará a partir de que sea FULL. El resto no.
            var allowed = await IsFeatureAllowed(Feature.NitrogenRecommendation);

            // When allowed is false or null the field is left null: this call returns false and
            // the next call repeats the lookup.
            if (allowed == true)
            {
                // Example: if the first NitrogenRecommendation subscription has a level at or
                // above Allow but below Full, allowed is true but false is stored and returned
                // from then on.
                var level = subscriptions?.FirstOrDefault(x => x.Feature == Feature.NitrogenRecommendation)?.Level;
                isNitrogenRecommendationDemoAllowed = level >= SubscriptionLevel.Full;
            }

            return isNitrogenRecommendationDemoAllowed.GetValueOrDefault();
        }

        public async Task<bool> IsChlorophyllSourceOtherSelectionFeatureAllowed()
        {
            // A caller that waits more than 1000 ms for the semaphore gets false now, but the
            // stored null makes a later call try again, so the feature is not switched off for
            // good.
            if (isChlorophyllSourceOtherSelectionFeatureAllowed.HasValue)
                return isChlorophyllSourceOtherSelectionFeatureAllowed.Value;

            //waiting max of 1000 miliseconds
            //if the awaits takes more than that to finish mark the feature as unavailable.
            isChlorophyllSourceOtherSelectionFeatureAllowed = await IsFeatureAllowed(Feature.ChlorophyllSourceOtherSelection, 1000);

            return isChlorophyllSourceOtherSelectionFeatureAllowed.GetValueOrDefault();
        }
    }
}
