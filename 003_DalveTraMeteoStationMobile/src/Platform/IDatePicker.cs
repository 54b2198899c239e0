/*
 * Platform date picker with minimum, maximum and current dates. It is shown at a given date and
 * raises Selected with the chosen date, or Cancelled.
 */
using System;

namespace DalveTra.MeteoStation.Mobile.Platform
{
    public interface IDatePicker
    {
        bool IsShown { get; }
        DateTime MinimumDate { get; set; }
        DateTime MaximumDate { get; set; }
        DateTime Value { get; set; }
        void Show(DateTime date);
        event EventHandler<DateTime> Selected;
        event EventHandler Cancelled;
    }
}
