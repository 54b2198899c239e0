/*
 * Sets up a list item holding two date pickers, since and until, each limited to dates from fifty
 * years ago up to today, and removes focus from both pickers once either one reports a selected
 * date.
 */
using DalveTra.MeteoStation.Localization;
using DalveTra.MeteoStation.Mobile.UI.TriggerActions;
using System;

namespace DalveTra.MeteoStation.Mobile.UI.Measurement
{
    public partial class DateRangeItemTemplate : GestureListItem
    {
        public DateRangeItemTemplate()
        {
            InitializeComponent();
            Initialize();

            DateTime fiftyYearsAgo;
            DateTime today;
            // Taking .Date drops the time of day, so both bounds fall on whole calendar days.
            fiftyYearsAgo = DateTime.Now.AddYears(-50).Date;
            today = DateTime.Now.Date;

            since.MinimumDate = fiftyYearsAgo;
            since.MaximumDate = today;
            until.MinimumDate = fiftyYearsAgo;
            until.MaximumDate = today;
        }

        private void since_DateSelected(object sender, DateTime? e)
        {
            DisableFocus();
        }

        private void until_DateSelected(object sender, DateTime? e)
        {
            DisableFocus();
        }

        /// <summary>
        /// Checks each picker separately and calls Unfocus only on one that currently holds focus.
        /// </summary>
        private void DisableFocus()
        {
            if (since.IsFocused)
            {
                since.Unfocus();
            }

            if (until.IsFocused)
            {
                until.Unfocus();
            }
        }
    }
}
