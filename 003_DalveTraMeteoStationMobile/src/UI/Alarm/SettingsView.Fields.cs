/*
 * Declares the view's named controls as fields; InitializeComponent creates and assigns every one
 * of them, and settingView is assigned the view itself.
 */
namespace DalveTra.MeteoStation.Mobile.UI.Alarm;

/// <summary>
/// The named elements of the settings view, which InitializeComponent (SettingsView.Layout.cs) creates in code.
/// </summary>
public partial class SettingsView
{
    /// <summary>
    /// Refers to the view itself, registered in the name scope as "settingView" like each child
    /// control.
    /// </summary>
    private SettingsView settingView;
    private Switch switchIsActive;
    private Switch switchIsTimed;
    private Label lblStartDate;
    private DateEntry txtStartDate;
    private Label lblEndDate;
    private DateEntry txtEndDate;
    private Switch switchRepeat;
    private Label lblThresholds;
    private VerticalStackLayout thresholds;
    private Label lblActions;
    private ActionList actions;
    private Switch switchHasDailySchedule;
    private ScheduleListSummary scheduleDaily;
    private Switch switchHasWeeklySchedule;
    private ScheduleListSummary scheduleWeekly;
    private RoundButton btnSave;
    private RoundButton btnReset;
}
