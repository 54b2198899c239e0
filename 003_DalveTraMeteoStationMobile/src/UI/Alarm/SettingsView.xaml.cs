/*
 * Shows an alarm's settings in a scrollable view and lets the user open editors for its thresholds
 * and schedules. Assigning Settings sets the binding context, rebuilds the threshold summaries,
 * wires the schedule summaries' commands and shows or hides the threshold and action sections.
 * Tapping a summary pushes a modal edit page bound to that summary's own binding context. The Save
 * and Reset buttons only raise events, so saving or restoring is up to the subscribers.
 */
using DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Mobile.Models.Alarm;
using DalveTra.MeteoStation.Web.Models.Enum;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using System;
using System.Threading.Tasks;
using SystemText = System.Text;

namespace DalveTra.MeteoStation.Mobile.UI.Alarm
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsView : ScrollView
    {
        #region Properties 

        public Models.Alarm.Settings Settings
        {
            get => settings;
            set
            {
                settings = value;
                // The binding context is set before OnSettingsChanged runs, so the XAML bindings
                // already point at the new settings when the sections are rebuilt. The value must
                // not be null, because OnSettingsChanged reads its properties.
                this.BindingContext = value;

                this.OnSettingsChanged(value);
            }
        }

        #endregion

        private Models.Alarm.Settings settings;

        #region Events

        public event EventHandler Save;

        public event EventHandler Reset;

        #endregion

        /// <summary>
        /// Each item pairs a localized label with an enum member name as its Value; for example,
        /// AggregationInterval.Hour.ToString() gives "Hour".
        /// </summary>
        DropDownListItem[] aggregationItems = new DropDownListItem[]
            {
                new DropDownListItem
                {
                    Name = DalveTra.MeteoStation.Localization.Text.Common.ExportAggregationNone,
                    Value = AggregationInterval.None.ToString()
                },
                new DropDownListItem
                {
                    Name = DalveTra.MeteoStation.Localization.Text.Common.ExportAggregationHourly,
                    Value = AggregationInterval.Hour.ToString()
                },
                new DropDownListItem
                {
                    Name = DalveTra.MeteoStation.Localization.Text.Common.ExportAggregationDaily,
                    Value = AggregationInterval.Day.ToString()
                }
            };

        /// <summary>
        /// Uses the same AggregationInterval values as the aggregation list but with
        /// repeat-interval labels.
        /// </summary>
        DropDownListItem[] repeatItems = new DropDownListItem[]
            {
                new DropDownListItem
                {
                    Name = DalveTra.MeteoStation.Localization.Text.Common.RepeatIntervalNone,
                    Value = AggregationInterval.None.ToString()
                },
                new DropDownListItem
                {
                    Name = DalveTra.MeteoStation.Localization.Text.Common.RepeatIntervalHourly,
                    Value = AggregationInterval.Hour.ToString()
                },
                new DropDownListItem
                {
                    Name = DalveTra.MeteoStation.Localization.Text.Common.RepeatIntervalDaily,
                    Value = AggregationInterval.Day.ToString()
                }
            };

        #region Constructor 

        public SettingsView()
        {
            InitializeComponent();
        }

        #endregion

        #region Functions 

        void OnSettingsChanged(Models.Alarm.Settings value)
        {
            this.lblThresholds.IsVisible = value.HasThresholds;
            this.thresholds.IsVisible = value.HasThresholds;

            if (value.HasThresholds)
            {
                // Clear layout 
                this.thresholds.Children.Clear();

                foreach (var t in value.Thresholds)
                {
                    var threshold = new SensorThresholdSummary()
                    {
                        BindingContext = t
                    };

                    // The threshold variable is declared inside the loop body, so each command
                    // captures its own summary and opens the editor for that threshold.
                    threshold.ActionCommand = new Microsoft.Maui.Controls.Command(async () =>
                    {
                        await this.InvokeThresholdEdit(threshold);
                    });

                    this.thresholds.Children.Add(threshold);
                }
            }

            // Schedule commands are set only when the settings allow that schedule type.
            if (value.AllowDailySchedule)
            {
                this.scheduleDaily.ActionCommand = new Microsoft.Maui.Controls.Command(async () =>
                       {
                           await this.InvokeDailyScheduleEdit(this.scheduleDaily);
                       });
            }

            if (value.AllowWeeklySchedule)
            {
                this.scheduleWeekly.ActionCommand = new Microsoft.Maui.Controls.Command(async () =>
                        {
                            await this.InvokeWeeklyScheduleEdit(this.scheduleWeekly);
                        });
            }

            this.lblActions.IsVisible = value.HasActions;
            this.actions.IsVisible = value.HasActions;
            // ItemsSource is assigned even when the actions section is hidden.
            this.actions.ItemsSource = value.Actions;
        }

        #endregion

        #region Navigation methods 

        /// <summary>
        /// The editor gets the summary's binding context, which is the threshold object taken from
        /// Settings.Thresholds. Awaiting PushModalAsync finishes once the page is shown, not when
        /// it is closed.
        /// </summary>
        async Task InvokeThresholdEdit(SensorThresholdSummary sender)
        {
            var page = new SensorThresholdEditPage()
            {
                BindingContext = sender.BindingContext
            };


            await this.Navigation.PushModalAsync(page);
        }

        async Task InvokeDailyScheduleEdit(ScheduleListSummary sender)
        {
            var page = new DailyScheduleEditPage()
            {
                BindingContext = sender.BindingContext
            };

            await this.Navigation.PushModalAsync(page);
        }

        async Task InvokeWeeklyScheduleEdit(ScheduleListSummary sender)
        {
            var page = new WeeklyScheduleEditPage() 
            { 
                BindingContext = sender.BindingContext 
            };

            await this.Navigation.PushModalAsync(page);
        }

        #endregion

        #region Events 

        /// <summary>
        /// No data travels with the event, so handlers read the edited values from Settings.
        /// </summary>
        protected void btnSave_Clicked(object sender, EventArgs e)
        {
            this.Save?.Invoke(this, EventArgs.Empty);
        }

        protected void btnReset_Clicked(object sender, EventArgs e)
        {
            this.Reset?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
