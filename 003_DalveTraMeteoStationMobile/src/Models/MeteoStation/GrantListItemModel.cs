/*
 * Turns a device access quota into list text: a title from the device location and a used/max
 * quota such as 3/5. In detailed mode the subtitle puts the serial, install date and quota on
 * separate lines.
 */
using DalveTra.MeteoStation.Web.Models.Grant;

namespace DalveTra.MeteoStation.Mobile.Models.MeteoStation;

public class GrantListItemModel
{
    public string Title { get; }

    public string SubTitle { get; }

    public string SerialNumber { get; }

    public string Installed { get; }

    public string Quota { get; }

    public DeviceAccessQuotaModel Model { get; }

    public GrantListItemModel(DeviceAccessQuotaModel model, bool detailed)
    {
        this.Model = model;
        this.Title = model?.Device?.LastPosition?.Name;
        this.SerialNumber = string.Empty;
        this.Installed = string.Empty;
        this.Quota = $"{model?.UsedCount}/{model?.MaxCount}";
        if (model?.Device is not null)
        {
            // If the serial text holds any character that is not a letter or digit, such as the
            // dash in AB-12, the hex serial is shown instead.
            this.SerialNumber = model.Device.SerialText.ToCharArray().Any(c => !char.IsLetterOrDigit(c)) ? model.Device.SerialHex : model.Device.SerialText;
            // Uses the current culture's short date. The value is null when the device has no
            // install date, and stays empty when there is no device.
            this.Installed = model.Device.Installed?.ToString("d");
        }

        if (detailed)
        {
            this.SubTitle = string.Join(
                Environment.NewLine,
                this.SerialNumber,
                this.Installed,
                this.Quota);
        }
        else
        {
            this.SubTitle = this.Quota;
        }
    }
}
