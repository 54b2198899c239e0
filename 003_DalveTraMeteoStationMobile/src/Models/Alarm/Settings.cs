/*
 * Converts a server alarm settings model into a bindable view model and back again. The
 * constructor copies the server fields, builds ThresholdScale and Action children, picks a
 * fallback image from the first threshold's sensor, and prepares daily and weekly schedules only
 * when the alarm has actions. Each setter notifies only on a real change and goes through
 * OnPropertyChanged, so user edits flip the change flag that a view can watch. ToModel writes back
 * only the editable parts, gated by IsTimed and the Show*Schedule flags.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Web.Models.Alarm;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Mobile.Models.Alarm;

/// <summary>
/// View model for one alarm's settings, built from the server model and turned back into it by
/// ToModel. Every notification raised here also sets HasChaged; the constructor clears it once it
/// has filled in the properties.
/// </summary>
public class Settings : INotifyPropertyChanged
{
    /// <summary>
    /// Image name used when a requested image resource is missing, and as FallbackImage for alarms
    /// without thresholds.
    /// </summary>
    public const string GenericAlarmImage = "GenericAlarm";

    private bool hasChaged;
    private bool isEditAllowed;
    private bool isResetAllowed;
    private string image;
    private string fallbackImage;
    private string title;
    private string templateID;
    private bool isActive;
    private bool isTimed;
    private DateTime? startDate;
    private DateTime? endDate;
    private bool allowDailySchedule;
    private bool hasDailySchedule;
    private ScheduleListModel<TimeSpan> dailySchedule;
    private bool allowWeeklySchedule;
    private bool hasWeeklySchedule;
    private ScheduleListModel<DayOfWeek> weeklySchedule;
    private DateTime? mutedUntil;
    private bool isMuted;
    private bool repeat;
    private bool broadcast;
    private AggregationInterval aggregationInterval;
    private AggregationInterval repeatInterval;
    private ObservableCollection<ThresholdScale> thresholds;
    private ObservableCollection<Action> actions;

    /// <summary>
    /// Asks the platform IResources service registered with DependencyService whether the image
    /// exists, and returns GenericAlarmImage when it does not.
    /// </summary>
    public static string GetImage(string image)
    {
        var resourceService = DependencyService.Get<IResources>();
        return resourceService.DoesImageExist(image) ? image : GenericAlarmImage;
    }

    /// <summary>
    /// The setter notifies through OnPropertyChanged, which finds the flag already true and only
    /// raises the event, so setting it to true causes no loop.
    /// </summary>
    public bool HasChaged
    {
        get => this.hasChaged;
        set
        {
            if (this.hasChaged != value)
            {
                this.hasChaged = value;
                OnPropertyChanged(nameof(HasChaged));
            }
        }
    }

    public bool IsEditAllowed
    {
        get => this.isEditAllowed;
        set
        {
            if (this.isEditAllowed != value)
            {
                this.isEditAllowed = value;
                OnPropertyChanged(nameof(IsEditAllowed));
            }
        }
    }

    public bool IsResetAllowed
    {
        get => this.isResetAllowed;
        set
        {
            if (this.isResetAllowed != value)
            {
                this.isResetAllowed = value;
                OnPropertyChanged(nameof(IsResetAllowed));
            }
        }
    }

    public string Image
    {
        get => this.image;
        set
        {
            if (this.image != value)
            {
                this.image = value;
                OnPropertyChanged(nameof(Image));
            }
        }
    }

    public string FallbackImage
    {
        get => this.fallbackImage;
        set
        {
            if (this.fallbackImage != value)
            {
                this.fallbackImage = value;
                OnPropertyChanged(nameof(FallbackImage));
            }
        }
    }

    public string Title
    {
        get => this.title;
        set
        {
            if (this.title != value)
            {
                this.title = value;
                OnPropertyChanged(nameof(Title));
            }
        }
    }

    public string TemplateID
    {
        get => this.templateID;
        set
        {
            if (this.templateID != value)
            {
                this.templateID = value;
                OnPropertyChanged(nameof(TemplateID));
            }
        }
    }

    public bool IsActive
    {
        get => this.isActive;
        set
        {
            if (this.isActive != value)
            {
                this.isActive = value;
                OnPropertyChanged(nameof(IsActive));
            }
        }
    }

    public bool IsTimed
    {
        get => this.isTimed;
        set
        {
            if (this.isTimed != value)
            {
                this.isTimed = value;
                OnPropertyChanged(nameof(IsTimed));
            }
        }
    }

    public DateTime? StartDate
    {
        get => this.startDate;
        set
        {
            if (this.startDate != value)
            {
                this.startDate = value;
                OnPropertyChanged(nameof(StartDate));
            }
        }
    }

    public DateTime? EndDate
    {
        get => this.endDate;
        set
        {
            if (this.endDate != value)
            {
                this.endDate = value;
                OnPropertyChanged(nameof(EndDate));
            }
        }
    }

    /// <summary>
    /// Plain auto-property with no notification. The constructor hands its value to each
    /// ThresholdScale before any caller can change it, so thresholds get the default of 1 digit;
    /// setting it afterwards does not reach them.
    /// </summary>
    public int RoundingDigits { get; set; } = 1;

    public bool AllowDailySchedule
    {
        get => this.allowDailySchedule;
        set
        {
            if (this.allowDailySchedule != value)
            {
                this.allowDailySchedule = value;
                OnPropertyChanged(nameof(AllowDailySchedule));
                // ShowDailySchedule is derived from this flag, so bindings on it are told to
                // re-read as well.
                OnPropertyChanged(nameof(ShowDailySchedule));
            }
        }
    }

    public bool HasDailySchedule
    {
        get => this.hasDailySchedule;
        set
        {
            if (this.hasDailySchedule != value)
            {
                this.hasDailySchedule = value;
                OnPropertyChanged(nameof(HasDailySchedule));
                OnPropertyChanged(nameof(ShowDailySchedule));
            }
        }
    }

    /// <summary>
    /// ToModel sends the daily schedule only when this is true, so a default schedule loaded while
    /// HasDailySchedule is false stays on the device.
    /// </summary>
    public bool ShowDailySchedule => AllowDailySchedule && HasDailySchedule;

    public ScheduleListModel<TimeSpan> DailySchedule
    {
        get => this.dailySchedule;
        set
        {
            if (this.dailySchedule != value)
            {
                this.dailySchedule = value;
                OnPropertyChanged(nameof(DailySchedule));
            }
        }
    }

    public bool AllowWeeklySchedule
    {
        get => this.allowWeeklySchedule;
        set
        {
            if (this.allowWeeklySchedule != value)
            {
                this.allowWeeklySchedule = value;
                OnPropertyChanged(nameof(AllowWeeklySchedule));
                OnPropertyChanged(nameof(ShowWeeklySchedule));
            }
        }
    }

    public bool HasWeeklySchedule
    {
        get => this.hasWeeklySchedule;
        set
        {
            if (this.hasWeeklySchedule != value)
            {
                this.hasWeeklySchedule = value;
                OnPropertyChanged(nameof(HasWeeklySchedule));
                OnPropertyChanged(nameof(ShowWeeklySchedule));
            }
        }
    }

    /// <summary>
    /// Same rule as ShowDailySchedule, gating the weekly schedule in ToModel.
    /// </summary>
    public bool ShowWeeklySchedule => AllowWeeklySchedule && HasWeeklySchedule;

    public ScheduleListModel<DayOfWeek> WeeklySchedule
    {
        get => this.weeklySchedule;
        set
        {
            if (this.weeklySchedule != value)
            {
                this.weeklySchedule = value;
                OnPropertyChanged(nameof(WeeklySchedule));
            }
        }
    }

    public DateTime? MutedUntil
    {
        get => this.mutedUntil;
        set
        {
            if (this.mutedUntil != value)
            {
                this.mutedUntil = value;
                OnPropertyChanged(nameof(MutedUntil));
            }
        }
    }

    public bool IsMuted
    {
        get => this.isMuted;
        set
        {
            if (this.isMuted != value)
            {
                this.isMuted = value;
                OnPropertyChanged(nameof(IsMuted));
            }
        }
    }

    /// <summary>
    /// Has no notification and does not touch the change flag; it is read from the server model,
    /// but ToModel does not send it back.
    /// </summary>
    public bool CanRepeat { get; set; }

    public bool Repeat
    {
        get => this.repeat;
        set
        {
            if (this.repeat != value)
            {
                this.repeat = value;
                OnPropertyChanged(nameof(Repeat));
            }
        }
    }

    public bool Broadcast
    {
        get => this.broadcast;
        set
        {
            if (this.broadcast != value)
            {
                this.broadcast = value;
                OnPropertyChanged(nameof(Broadcast));
            }
        }
    }

    public AggregationInterval AggregationInterval
    {
        get => this.aggregationInterval;
        set
        {
            if (this.aggregationInterval != value)
            {
                this.aggregationInterval = value;
                OnPropertyChanged(nameof(AggregationInterval));
            }
        }
    }

    public AggregationInterval RepeatInterval
    {
        get => this.repeatInterval;
        set
        {
            if (this.repeatInterval != value)
            {
                this.repeatInterval = value;
                OnPropertyChanged(nameof(RepeatInterval));
            }
        }
    }

    /// <summary>
    /// False for both a null and an empty collection.
    /// </summary>
    public bool HasThresholds => thresholds != null && thresholds.Any();

    public ObservableCollection<ThresholdScale> Thresholds
    {
        get => this.thresholds;
        set
        {
            if (this.thresholds != value)
            {
                this.thresholds = value;
                OnPropertyChanged(nameof(Thresholds));
            }
        }
    }

    public bool HasActions => this.actions != null && this.actions.Any();

    public ObservableCollection<Action> Actions
    {
        get => this.actions;
        set
        {
            if (this.actions != value)
            {
                this.actions = value;
                OnPropertyChanged(nameof(Actions));
                // HasActions is derived from the collection, so it is re-announced whenever the
                // collection instance is replaced; adding or removing items in the same collection
                // does not raise it.
                OnPropertyChanged(nameof(HasActions));
            }
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Sets HasChaged before raising the event, so any handler that reads it already sees true.
    /// </summary>
    private void OnPropertyChanged(string propertyName)
    {
        if (!this.HasChaged)
            this.HasChaged = true;

        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    public Settings() { }

    /// <summary>
    /// Transform an event template settings model into a view model
    /// </summary>
    /// <param name="settings">The settings to transform</param>
    public Settings(Web.Models.Alarm.Settings settings)
    {
        // Fields are copied first because later steps depend on them: IsEditAllowed is handed to
        // each ThresholdScale, and HasActions decides whether schedules are allowed.
        this.TemplateID = settings.TemplateID;
        this.Image = settings.Image;
        this.Title = settings.Name;
        this.IsEditAllowed = settings.IsEditable;
        // Reset is offered only for editable alarms that have a non-blank TemplateID.
        this.IsResetAllowed = settings.IsEditable && !string.IsNullOrWhiteSpace(settings.TemplateID);
        this.IsActive = settings.IsActive;
        // Takes the DateTime part of the server value; when the server value is absent the
        // property stays null.
        this.StartDate = settings.StartDate?.DateTime;
        this.EndDate = settings.EndDate?.DateTime;

        // Mute state is copied only while the alarm is muted at the current UTC time; otherwise
        // IsMuted stays false and MutedUntil stays null. IsMuted also requires MutedUntil to have
        // a value.
        if (settings.IsMutedAsOf(DateTime.UtcNow))
        {
            this.IsMuted = settings.MutedUntil.HasValue;
            this.MutedUntil = settings.MutedUntil?.DateTime;
        }

        this.CanRepeat = settings.CanRepeat;
        this.Repeat = settings.Repeat;
        this.Broadcast = settings.Broadcast;
        // A missing interval becomes the enum's default value, which ToModel then sends back as a
        // concrete value.
        this.AggregationInterval = settings.AggregationInterval.GetValueOrDefault();
        this.RepeatInterval = settings.RepeatInterval.GetValueOrDefault();

        if (settings.Thresholds != null && settings.Thresholds.Any())
        {
            // Each child's own constructor runs first, and only then does the object initializer
            // give it RoundingDigits and IsEditAllowed, so values loaded from the server are
            // rounded with the child's default digit count.
            this.Thresholds = new ObservableCollection<ThresholdScale>(settings.Thresholds.Select(x => new ThresholdScale(x)
            {
                RoundingDigits = this.RoundingDigits,
                IsEditAllowed = this.IsEditAllowed
            }));

            // set alarm fallback image
            var sensorIdentifier = SensorIdentifier.Parse(settings.Thresholds.First().Sensor);
            // Only the first threshold's sensor is parsed; the enum name of its measure type
            // becomes the image name, the same way ThresholdScale names its own image.
            this.FallbackImage = sensorIdentifier.MeasureType.ToString();
        }
        else
        {
            this.FallbackImage = GenericAlarmImage;
        }

        if (settings.Actions != null && settings.Actions.Any())
        {
            // Without server actions, Actions stays null and HasActions is false, so neither
            // schedule is allowed below.
            this.Actions = new ObservableCollection<Action>(
                settings.Actions.Select(x => new Action(x)));
        }

        // add defaults
        if (this.StartDate != null || this.EndDate != null)
        {
            // An alarm counts as timed when either date is present, so ToModel sends both dates
            // back.
            this.IsTimed = true;
        }

        this.AllowDailySchedule = this.HasActions;
        if (this.AllowDailySchedule)
        {
            if (settings.DailySchedule != null && settings.DailySchedule.Any())
            {
                this.DailySchedule = ScheduleListModelHelper.CreateDaily(settings.DailySchedule);
                this.HasDailySchedule = true;
            }
            else
            {
                // With no server schedule, a default list is loaded so the editor has something to
                // show. HasDailySchedule stays false, so ShowDailySchedule is false and ToModel
                // omits the list until the user enables it.
                this.DailySchedule = ScheduleListModelHelper.CreateDailyDefault();
            }
        }

        this.AllowWeeklySchedule = this.HasActions;
        if (this.AllowWeeklySchedule)
        {
            if (settings.WeeklySchedule != null && settings.WeeklySchedule.Any())
            {
                this.WeeklySchedule = ScheduleListModelHelper.CreateWeekly(settings.WeeklySchedule);
                this.HasWeeklySchedule = true;
            }
            else
            {
                // Same as the daily case: defaults are prepared while HasWeeklySchedule stays
                // false.
                this.WeeklySchedule = ScheduleListModelHelper.CreateWeeklyDefault();
            }
        }

        // Writes the field directly, so no notification is raised and OnPropertyChanged does not
        // set the flag again.
        this.hasChaged = false;
    }

    /// <summary>
    /// Transform view model into API model
    /// </summary>
    public Web.Models.Alarm.Settings ToModel()
    {
        // Builds a fresh server model; fields not assigned here, such as TemplateID, Image,
        // IsEditable, MutedUntil and CanRepeat, keep the new object's defaults.
        var settings = new Web.Models.Alarm.Settings();

        settings.Name = this.Title;
        settings.IsActive = this.IsActive;

        // Dates are sent only for timed alarms, so switching IsTimed off drops them from the model
        // even though StartDate and EndDate keep their values.
        if (this.IsTimed)
        {
            settings.StartDate = this.StartDate;
            settings.EndDate = this.EndDate;
        }

        if (this.ShowDailySchedule)
        {
            settings.DailySchedule = this.DailySchedule.ToDictionary();
        }

        if (this.ShowWeeklySchedule)
        {
            // The schedule's DayOfWeek keys are cast to their int values (Sunday 0, Monday 1, …
            // Saturday 6) to fill the int-keyed dictionary.
            settings.WeeklySchedule = this.WeeklySchedule.ToDictionary()
                .ToDictionary(x => (int)x.Key, x => x.Value);
        }

        settings.Repeat = this.Repeat;
        settings.Broadcast = this.Broadcast;
        settings.AggregationInterval = this.AggregationInterval;
        settings.RepeatInterval = this.RepeatInterval;

        // A null or empty collection leaves the server field unset instead of sending an empty
        // array.
        if (this.Thresholds != null && this.Thresholds.Any())
        {
            settings.Thresholds = this.Thresholds.Select(x => x.ToModel()).ToArray();
        }

        if (this.Actions != null && this.Actions.Any())
        {
            settings.Actions = this.Actions.Select(x => x.ToModel()).ToArray();
        }

        return settings;
    }
}
