using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Alarm;
using DalveTra.MeteoStation.Web.Models.Settings;

namespace DalveTra.MeteoStation.Mobile.Models.Alarm;

/// <summary>
/// One event of an alarm: when it happened, its level and the value measured.
/// </summary>
public class EventItemModel : GroupItemModel
{
    private readonly MeasureUnitSettingsModel measureUnitSettings;
    private bool isCalibrated;

    public Event Event { get; }

    public EventItemModel(Event @event, MeasureUnitSettingsModel measureUnitSettings)
    {
        Event = @event;
        this.measureUnitSettings = measureUnitSettings;
        TriggerID = @event.TriggerID ?? 0;
        SourceID = @event.SourceID;
        IsPendingAttendance = @event.IsPendingAttendance;
        SetEvent(@event);
    }

    /// <summary>
    /// Converts the event's measurements once more with the station's calibration (only once, and
    /// only with a calibration) and shows the new value.
    /// </summary>
    public override void UpdateForCalibration(DeviceCalibration calibration)
    {
        if (calibration == null || isCalibrated || Event.Measurements == null)
        {
            return;
        }
        Event.Measurements = new ConvertDataService(measureUnitSettings).ConvertMeasureInfoModel(Event.Measurements, calibration);
        isCalibrated = true;
        SetEvent(Event);
    }
}
