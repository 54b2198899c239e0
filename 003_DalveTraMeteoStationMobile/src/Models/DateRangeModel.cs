/*
 * An editable date range for bindings that keeps the values it was created with alongside the
 * current ones. Setting Since or Until raises change events for the value, its formatted text and
 * HasChanged. AcceptState makes the current values the new baseline, and ResetState returns to
 * that baseline. ToDateTimeRange returns the current range as a DateTimeRange.
 */
using Text = DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Mobile.Converters;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Web.Models;
using System;
using System.ComponentModel;
using System.Text;

namespace DalveTra.MeteoStation.Mobile.Models
{
    public class DateRangeModel : INotifyPropertyChanged
    {
        private DateTime? sinceInitial;
        private DateTime? since;
        public DateTime? Since
        {
            get
            {
                return since;
            }
            set
            {
                SetSince(value);
            }
        }
        /// <summary>
        /// silent suppresses only the HasChanged notification; the events for the value and its
        /// formatted text are still raised.
        /// </summary>
        private void SetSince(DateTime? value, bool silent = false)
        {
            if (since == value)
            {
                return;
            }
            since = value;
            OnPropertyChanged(nameof(Since));
            OnPropertyChanged(nameof(SinceFormatted));
            if (!silent)
            {
                OnChanged();
            }
        }
        public string SinceFormatted
        {
            get
            {
                if (Since == null)
                {
                    return null;
                }
                // The "d" format requests the short date pattern, and the result is inserted into
                // the localized template.
                return String.Format(Text.Common.SinceDateTemplate, DateConverter.Convert(Since.Value, "d"));
            }
        }

        private DateTime? untilInitial;
        private DateTime? until;
        public DateTime? Until
        {
            get
            {
                return until;
            }
            set
            {
                SetUntil(value);
            }
        }
        private void SetUntil(DateTime? value, bool silent = false)
        { 
            if (until == value)
            {
                return;
            }
            until = value;
            OnPropertyChanged(nameof(Until));
            OnPropertyChanged(nameof(UntilFormatted));
            if (!silent)
            {
                OnChanged();
            }
        }
        public string UntilFormatted
        {
            get
            {
                if (Until == null)
                {
                    return null;
                }
                return String.Format(Text.Common.UntilDateTemplate, DateConverter.Convert(Until.Value, "d"));
            }
        }

        public bool HasChanged
        {
            get
            {
                // Compares the current values with the baseline set at construction or by the last
                // AcceptState; null equals null.
                if (sinceInitial != since || untilInitial != until)
                {
                    return true;
                }
                return false;
            }
        }

        #region Constructors

        public DateRangeModel()
        {
        }
        public DateRangeModel(DateTimeRange range)
            : this(range?.Since, range?.Until)
        {
        }
        /// <summary>
        /// The parameters shadow the fields, so the normalized values are first assigned back to
        /// the parameters and then copied into both the baseline and the current fields. The fields
        /// are set directly, so no events are raised during construction.
        /// </summary>
        public DateRangeModel(DateTime? since, DateTime? until)
        {
            since = EDateTime.SpecifyKindOrDefault(since, DateTimeKind.Unspecified);
            this.sinceInitial = since;
            this.since = since;
            until = EDateTime.SpecifyKindOrDefault(until, DateTimeKind.Unspecified);
            this.untilInitial = until;
            this.until = until;
        }

        #endregion

        #region Methods

        public void AcceptState()
        {
            this.sinceInitial = since;
            this.untilInitial = until;
            // The baseline now equals the current values, so HasChanged reads false; the event
            // lets bindings refresh.
            this.OnChanged();
        }
        public void ResetState()
        {
            // Goes through the setters so that bindings see the restored values. Each setter that
            // changes a value also raises HasChanged, and the final call raises it again even when
            // nothing changed.
            SetSince(sinceInitial);
            SetUntil(untilInitial);
            this.OnChanged();
        }

        private void OnChanged()
        {
            this.OnPropertyChanged(nameof(HasChanged));
        }

        public DateTimeRange ToDateTimeRange()
        {
            // Values assigned through Since and Until are stored as given, so the kind is
            // normalized again here.
            return new DateTimeRange()
            {
                Since = EDateTime.SpecifyKindOrDefault(since, DateTimeKind.Unspecified),
                Until = EDateTime.SpecifyKindOrDefault(until, DateTimeKind.Unspecified)
            };
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
