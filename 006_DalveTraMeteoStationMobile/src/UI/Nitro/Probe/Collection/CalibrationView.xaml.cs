/*
 * Code-behind for a calibration view that turns the tester reader state into a title, a multi-line
 * message and a state icon. The TesterState change callback does all of the work, comparing the
 * old and new states to pick texts. Count and MaxCount have no callbacks and only feed the message
 * at the moment the state becomes Calibrated, so later changes to them do not refresh it.
 */
using System;
using System.Linq;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;

using DalveTra.MeteoStation.Localization;
using Text = DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Mobile.Models.Probe;

namespace DalveTra.MeteoStation.Mobile.UI.Nitro.Probe.Collection
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class CalibrationView : TaskProgressLayout
    {
        #region properties

        public TesterReaderState? TesterState
        {
            // The property is nullable so that null can mean there is no reader state yet, which
            // the callback handles in its default case.
            get { return (TesterReaderState?)GetValue(TesterStateProperty); }
            set { SetValue(TesterStateProperty, value); }
        }

        public int Count
        {
            get { return (int)GetValue(CountProperty); }
            set { SetValue(CountProperty, value); }
        }

        public int MaxCount
        {
            get { return (int)GetValue(MaxCountProperty); }
            set { SetValue(MaxCountProperty, value); }
        }

        public static readonly BindableProperty TesterStateProperty =
            BindableProperty.Create("TesterState", typeof(TesterReaderState?),
                typeof(CalibrationView),propertyChanged: TesterStatePropertyChanged);

        public static readonly BindableProperty CountProperty =
            BindableProperty.Create("Count", typeof(int),typeof(CalibrationView));

        public static readonly BindableProperty MaxCountProperty =
            BindableProperty.Create("MaxCount", typeof(int),typeof(CalibrationView));
        #endregion

        #region ctor
        public CalibrationView()
        {
            // This must run before the state callback below, because the callback writes to
            // stateIndicator, which is created by the XAML loading. The callback is called by hand
            // because a property left at its null default never fires propertyChanged.
            InitializeComponent();

            // apply the initial state
            TesterStatePropertyChanged(this, null, null);
        }

        static void TesterStatePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if(bindable is CalibrationView view) {
                var oldState = oldValue as TesterReaderState?;
                var newState = newValue as TesterReaderState?;

                // Any known state blanks the title to a single space. Only Clean reached from a
                // state other than Calibrated, and the null default, put the calibration title
                // back.
                if(newState != null)
                    view.Title = " ";
                else
                    view.Title = Text.Nitro.CalibrationTitle;

                switch(newState) {
                    case TesterReaderState.Dirty:
                        // Dirty directly after Clean reports a failed calibration and asks for a
                        // reboot. Dirty from any other state, including null, asks to redo and
                        // reset.
                        if(oldState == TesterReaderState.Clean) {
                            view.Message = string.Join(Environment.NewLine,
                                Text.Nitro.CalibrationStatusFailure,
                                Text.Nitro.RebootAndTryAgainPrompt);
                        }
                        else {
                            view.Message = string.Join(Environment.NewLine,
                                Text.Nitro.CalibrationRedoPrompt,
                                Text.Nitro.CalibrationResetPrompt);
                        }
                        view.stateIndicator.State = StateIconIndicator.StateType.Warning;
                        break;

                    case TesterReaderState.Clean:
                        // Falling back from Calibrated to Clean asks to redo the calibration and
                        // keeps the blank title. Any other route into Clean shows the plain
                        // calibration prompt with its title.
                        if(oldState == TesterReaderState.Calibrated) {
                            view.Message = string.Join(Environment.NewLine,
                                Text.Nitro.CalibrationRedoPrompt,
                                Text.Nitro.CalibrationPrompt);
                            view.stateIndicator.State = StateIconIndicator.StateType.Checking;
                        }
                        else {
                            view.Title = Text.Nitro.CalibrationTitle;
                            view.Message = Text.Nitro.CalibrationPrompt;
                            view.stateIndicator.State = StateIconIndicator.StateType.Checking;
                        }
                        break;

                    case TesterReaderState.Calibrated:
                        // This runs only when Calibrated is entered from a different state.
                        if(oldState != newState) {
                            // Count picks the wording and MaxCount fills its placeholder. With
                            // Count 0 and MaxCount 5, the count prompt is formatted with 5; with
                            // Count 3, the continue prompt is used instead.
                            var prompt = view.Count > 0 ?
                                Text.Nitro.PerformMeasurementContinuePrompt :
                                Text.Nitro.PerformMeasurementCountPrompt;

                            view.Message = string.Join(Environment.NewLine,
                                Text.Nitro.CalibrationStatusSuccess,
                                string.Format(prompt, view.MaxCount));

                            view.stateIndicator.State = StateIconIndicator.StateType.Ok;
                        }
                        break;

                    default:
                        view.Title = Text.Nitro.CalibrationTitle;
                        view.Message = Text.Nitro.CalibrationPrompt;
                        view.stateIndicator.State = StateIconIndicator.StateType.Checking;
                        break;
                }
            }
        }
        #endregion
    }
}
