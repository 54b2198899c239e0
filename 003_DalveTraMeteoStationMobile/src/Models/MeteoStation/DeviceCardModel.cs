/*
 * Builds the summary card for a device. The card holds the location name and today's
 * precipitation, wind speed and air temperature, taken from the latest readings. The
 * three-argument overload builds that card first, then picks a status message from the suspension
 * and ownership state. For suspended owned devices it also attaches a tap command that opens a
 * contact sheet.
 */
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models.Measurement;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Mobile.Models.MeteoStation;
using Common = DalveTra.MeteoStation.Localization.Text.Common;

public class DeviceCardModel
{
    public string LocationName { get; set; }

    public FormattedString Message { get; set; }

    public MeasureModel Precipitation { get; set; }

    public MeasureModel WindSpeed { get; set; }

    public MeasureModel AirTemperature { get; set; }

    public Command TapCommand { get; set; }

    /// <summary>
    /// A null device returns null. Each reading stays null when the latest data is missing or holds
    /// no measure of that type.
    /// </summary>
    public static DeviceCardModel FromDeviceModel(DeviceModel model)
    {
        if (model is null)
        {
            return null;
        }

        var device = new DeviceCardModel();

        device.LocationName = model?.LastPosition?.Name;

        var latest = model?.LatestData;
        if (latest is not null)
        {
            var items = MeasureModel.FromMeasureInfoModel(latest);

            // Only precipitation aggregated over today is taken. For wind speed and air
            // temperature, the first measure of that type wins whatever its aggregation.
            device.Precipitation = items.FirstOrDefault(x => x.MeasureType == MeasureType.Precipitation && x.Aggregation == AggregationTimeSpan.Today);
            device.WindSpeed = items.FirstOrDefault(x => x.MeasureType == MeasureType.WindSpeed);
            device.AirTemperature = items.FirstOrDefault(x => x.MeasureType == MeasureType.AirTemperature);
        }

        return device;
    }

    public static DeviceCardModel FromDeviceModel(DeviceModel model, DeviceGroupModel group, Page page)
    {
        if (model is null)
        {
            return null;
        }

        var device = FromDeviceModel(model);

        if (model.IsSuspended)
        {
            if (model.IsOwned)
            {
                device.Message = GetMessageOwnershipSubscriptionExpired();
                device.TapCommand = new(async () => await page.DisplayContactSheet(group?.Phone, group?.Email, device.LocationName, AppResources.DeviceSubscriptionExpiredOwnerMessage));
            }
            else if (model.GrantType == GrantType.Shared)
            {
                device.Message = AppResources.DeviceSubscriptionExpiredRecipientMessage;
            }
        }

        // This branch runs when the device is not suspended, or is suspended but neither owned nor
        // shared. It uses the group's phone and email when present, and otherwise the office
        // contacts.
        if (device.Message is null)
        {
            var phoneNumber = group?.Phone ?? Common.ContactOfficePhoneNumber;
            var email = group?.Email ?? Common.ContactOfficeEmail;

            device.Message = string.Format(AppResources.DeviceSubscriptionRequiredMessage, phoneNumber, email);
        }

        return device;
    }

    /// <summary>
    /// Three spans: the owner text with a trailing space, an accented underlined contact prompt,
    /// then a period.
    /// </summary>
    public static FormattedString GetMessageOwnershipSubscriptionExpired() => new()
    {
        Spans =
        {
            new Span { Text = AppResources.DeviceSubscriptionExpiredOwnerMessage + " " },
            new Span { Text = AppResources.ContactUsPrompt, TextColor = EColor.Accent, TextDecorations = TextDecorations.Underline },
            new Span { Text = "." },
        }
    };
}
