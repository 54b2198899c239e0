/*
 * Builds the summary card shown for a device: its location name and up to three headline measures
 * taken straight from the latest data, with no unit conversion. The three-argument overload builds
 * on the one-argument one and adds a status message. For a suspended owned device it also adds a
 * tap action that opens a contact sheet using the group's phone and email.
 */
using Newtonsoft.Json.Linq;
using DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models.Measurement;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Enum;
using System.Linq;
using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.Models.MeteoStation
{
    public class DeviceCardModel
    {
        public string LocationName { get; set; }

        public FormattedString Message { get; set; }

        public Command TapCommand { get; set; }

        public MeasureModel Precipitation { get; set; }

        public MeasureModel WindSpeed { get; set; }

        public MeasureModel AirTemperature { get; set; }

        public static DeviceCardModel FromDeviceModel(DeviceModel? model)
        {
            // Null input gives a null card rather than an empty one.
            if (model == null) return null;

            var result = new DeviceCardModel();

            result.LocationName = model?.LastPosition?.Name;

            // If LatestData is null or not a MeasureInfoModel, the three measures stay null.
            if (model?.LatestData is MeasureInfoModel latestData)
            {
                var measures = MeasureModel.FromMeasureInfoModel(latestData);

                // Only hourly precipitation is accepted here; for each field, the first matching
                // measure wins.
                result.Precipitation = measures.FirstOrDefault(x => (x.MeasureType == MeasureType.Precipitation) && (x.Aggregation == AggregationTimeSpan.Hour));
                result.WindSpeed = measures.FirstOrDefault(x => (x.MeasureType == MeasureType.WindSpeed));
                result.AirTemperature = measures.FirstOrDefault(x => (x.MeasureType == MeasureType.Temperature));
            }

            return result;
        }

        public static DeviceCardModel FromDeviceModel(DeviceModel? model, DeviceGroupModel? group, Page page)
        {
            // The null check must come before the suspension checks, because the single-argument
            // overload would also return null and result would then be dereferenced.
            if (model == null) return null;

            var result = FromDeviceModel(model);
            // Suspended devices get a specific message. For a non-owner whose grant is not a
            // subscription, no message is set here, so the default below applies.
            if (model.IsSuspended)
            {
                if (model.IsOwned)
                {
                    result.Message = GetMessageOwnershipSubscriptionExpired();
                    result.TapCommand = new Command(async () => await page.DisplayContactSheet(
                        group?.Phone,
                        group?.Email,
                        result.LocationName,
                        AppResources.DeviceSubscriptionExpiredOwnerMessage
                    ));
                }
                else if (model.GrantType == GrantType.Subscription)
                {
                    // The resource string is converted implicitly into a FormattedString with a
                    // single span.
                    result.Message = AppResources.DeviceSubscriptionExpiredRecipientMessage;
                }
            }

            // Only fills a message that is still null, which covers devices that are not
            // suspended. When the group gives no phone or email, the office contact details are
            // used instead.
            result.Message ??= string.Format(
                AppResources.DeviceSubscriptionRequiredMessage,
                group?.Phone ?? Common.ContactOfficePhoneNumber,
                group?.Email ?? Common.ContactOfficeEmail
            );

            return result;
        }

        /// <summary>
        /// The message is three spans: the owner message followed by a space, the contact prompt in
        /// accent color and underlined, and a closing period.
        /// </summary>
        private static FormattedString GetMessageOwnershipSubscriptionExpired()
        {
            return new FormattedString()
            {
                Spans =
                {
                    new Span { Text = AppResources.DeviceSubscriptionExpiredOwnerMessage + " " },
                    new Span
                    {
                        Text = AppResources.ContactUsPrompt,
                        TextColor = Color.Accent,
                        TextDecorations = TextDecorations.Underline
                    },
                    new Span { Text = "." }
                }
            };
        }
    }
}
