using System.ComponentModel;
using System.Runtime.CompilerServices;
using DalveTra.MeteoStation.Mobile.UI;

namespace DalveTra.MeteoStation.Mobile.Models.Alarm;

/// <summary>
/// The alarm history filter as the user sets it: the device and alarm chosen from their lists
/// (an empty value means any) and a date range.
/// </summary>
public class EventFilterModel : INotifyPropertyChanged
{
    IList<DropDownListItem> devices;
    IList<DropDownListItem> templates;
    object device;
    object template;
    DateTime? startDate;
    DateTime? endDate;

    public event PropertyChangedEventHandler PropertyChanged;

    public IList<DropDownListItem> Devices { get => devices; set { devices = value; OnPropertyChanged(); } }
    public IList<DropDownListItem> Templates { get => templates; set { templates = value; OnPropertyChanged(); } }
    public object Device { get => device; set { device = value; OnPropertyChanged(); } }
    public object Template { get => template; set { template = value; OnPropertyChanged(); } }
    public DateTime? StartDate { get => startDate; set { startDate = value; OnPropertyChanged(); } }
    public DateTime? EndDate { get => endDate; set { endDate = value; OnPropertyChanged(); } }

    /// <summary>
    /// The filter sent to the server. A template entry may stand for several alarms (their IDs
    /// separated by commas); the end date includes its whole day.
    /// </summary>
    public Web.Models.Alarm.EventFilter ToModel()
    {
        var deviceValue = Convert.ToString(Device);
        var templateValue = Convert.ToString(Template);
        return new Web.Models.Alarm.EventFilter
        {
            Devices = string.IsNullOrWhiteSpace(deviceValue) ? null : new[] { deviceValue },
            Templates = string.IsNullOrWhiteSpace(templateValue) ? null : templateValue.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries),
            From = StartDate.HasValue ? new DateTimeOffset(StartDate.Value.Date) : null,
            To = EndDate.HasValue ? new DateTimeOffset(EndDate.Value.Date.AddDays(1)) : null,
        };
    }

    void OnPropertyChanged([CallerMemberName] string propertyName = null)
        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
}
