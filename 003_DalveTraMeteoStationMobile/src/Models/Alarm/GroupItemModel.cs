using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Text = DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Mobile.Converters;
using DalveTra.MeteoStation.Mobile.Models.Measurement;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Alarm;
using DalveTra.MeteoStation.Web.Models.Enum;
using DalveTra.MeteoStation.Web.Models.Settings;

namespace DalveTra.MeteoStation.Mobile.Models.Alarm;

/// <summary>
/// An alarm of a station in a list: its image and name, its state (active, muted), and the value and
/// level of its latest event. <see cref="EventItemModel"/> is one event of it.
/// </summary>
public class GroupItemModel : INotifyPropertyChanged
{
    private string image;
    private string description;
    private string sourceTitle;
    private string valueText;
    private string measureUnit;
    private DateTime? timestamp;
    private AlertLevel alertLevel;
    private bool isActive;
    private bool isMuted;
    private DateTime? mutedUntil;
    private bool isPendingAttendance;
    private AggregationInterval? aggregationInterval;
    private ObservableCollection<Action> actions;

    public event PropertyChangedEventHandler PropertyChanged;

    public int TriggerID { get; set; }

    /// <summary>
    /// Serial of the station the alarm belongs to.
    /// </summary>
    public string SourceID { get; set; }

    public MeasureType MeasureType { get; set; }

    public string Image { get => image; set { image = value; OnPropertyChanged(); } }

    public string Description { get => description; set { description = value; OnPropertyChanged(); } }

    /// <summary>
    /// The station's name.
    /// </summary>
    public string SourceTitle { get => sourceTitle; set { sourceTitle = value; OnPropertyChanged(); } }

    public string ValueText { get => valueText; set { valueText = value; OnPropertyChanged(); } }

    public string MeasureUnit { get => measureUnit; set { measureUnit = value; OnPropertyChanged(); } }

    public DateTime? Timestamp
    {
        get => timestamp;
        set
        {
            timestamp = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(Date));
            OnPropertyChanged(nameof(Time));
            OnPropertyChanged(nameof(DateTimeShort));
        }
    }

    public AlertLevel AlertLevel
    {
        get => alertLevel;
        set
        {
            alertLevel = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(AlertLevelColor));
            OnPropertyChanged(nameof(ShowAlertLevel));
        }
    }

    public bool IsActive { get => isActive; set { isActive = value; OnPropertyChanged(); OnStateChanged(); } }

    public bool IsMuted { get => isMuted; set { isMuted = value; OnPropertyChanged(); OnStateChanged(); } }

    public DateTime? MutedUntil { get => mutedUntil; set { mutedUntil = value; OnPropertyChanged(); OnStateChanged(); } }

    public bool IsPendingAttendance { get => isPendingAttendance; set { isPendingAttendance = value; OnPropertyChanged(); } }

    public AggregationInterval? AggregationInterval
    {
        get => aggregationInterval;
        set { aggregationInterval = value; OnPropertyChanged(); OnPropertyChanged(nameof(IsDaily)); OnPropertyChanged(nameof(DateTimeShort)); }
    }

    public ObservableCollection<Action> Actions { get => actions; set { actions = value; OnPropertyChanged(); } }

    /// <summary>
    /// Daily values carry a date only.
    /// </summary>
    public bool IsDaily => AggregationInterval == Web.Models.Enum.AggregationInterval.Day;

    public string Date => Timestamp?.ToString("d", AppResources.Culture);

    public string Time => Timestamp?.ToString("t", AppResources.Culture);

    public string DateTimeShort => IsDaily ? Date : Timestamp?.ToString("g", AppResources.Culture);

    /// <summary>
    /// Calendar for daily values, clock otherwise.
    /// </summary>
    public string DateTimeIcon => IsDaily ? FontAwesome.Calendar : FontAwesome.Clock;

    public bool ShowAlertLevel => AlertLevel != AlertLevel.None;

    public Color AlertLevelColor => (Color)new AlertLevelColorConverter().Convert(AlertLevel, typeof(Color), null, null);

    /// <summary>
    /// A crossed bell while muted or inactive (in the inactive colour), a bell while active.
    /// </summary>
    public string StateIcon => IsMuted ? FontAwesome.BellOutlineCrossed : IsActive ? FontAwesome.BellOutline : FontAwesome.BellOutlineCrossed;

    public Color StateIconColor => IsActive && !IsMuted ? AlertLevelColorConverter.ColorNormal : AlertLevelColorConverter.ColorNone;

    /// <summary>
    /// The state of <see cref="StateIcon"/> in words: muted, else on or off.
    /// </summary>
    public string StateText => IsMuted ? Text.Common.AlarmStateMuteDescription : (string)new SwitchBooleanTextConverter().Convert(IsActive, typeof(string), nameof(IsActive), null);

    public GroupItemModel()
    {
    }

    /// <summary>
    /// The alarm of <paramref name="alarm"/> with the value of its latest event; an image the app does
    /// not have is replaced by the generic alarm image.
    /// </summary>
    public GroupItemModel(DeviceAlarm alarm, MeasureUnitSettingsModel measureUnitSettings, ref IResources resources)
    {
        var settings = alarm.Settings;
        if (settings != null)
        {
            TriggerID = settings.ID;
            description = settings.Name;
            image = resources != null && resources.DoesImageExist(settings.Image) ? settings.Image : Settings.GenericAlarmImage;
            isActive = settings.IsActive;
            mutedUntil = settings.MutedUntil?.LocalDateTime;
            isMuted = settings.IsMutedAsOf(DateTime.UtcNow);
            aggregationInterval = settings.AggregationInterval;
            actions = settings.Actions?.Any() == true ? new ObservableCollection<Action>(settings.Actions.Select(x => new Action(x))) : null;
        }
        isPendingAttendance = alarm.IsPendingAttendance;

        var latest = alarm.Events?.OrderByDescending(x => x.Timestamp).FirstOrDefault();
        if (latest != null)
        {
            SetEvent(latest);
        }
    }

    /// <summary>
    /// Takes the time, level and first measured value of <paramref name="event"/>.
    /// </summary>
    protected void SetEvent(Event @event)
    {
        timestamp = @event.Timestamp.LocalDateTime;
        alertLevel = @event.Level;
        var measure = @event.Measurements == null ? null : MeasureModel.FromMeasureInfoModel(@event.Measurements).FirstOrDefault();
        if (measure != null)
        {
            MeasureType = measure.MeasureType;
            valueText = measure.ValueText;
            measureUnit = measure.MeasureUnit;
        }
        OnPropertyChanged(string.Empty);
    }

    /// <summary>
    /// The station's calibration arrived after the list was built: values that depend on it are
    /// computed again (see <see cref="EventItemModel"/>).
    /// </summary>
    public virtual void UpdateForCalibration(DeviceCalibration calibration)
    {
    }

    void OnStateChanged()
    {
        OnPropertyChanged(nameof(StateIcon));
        OnPropertyChanged(nameof(StateIconColor));
        OnPropertyChanged(nameof(StateText));
    }

    protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
}
