/*
 * Groups agro statistics items under a key and attaches a date range and an accept command to that
 * group, each exposed as a property that raises a change notification only when a different value
 * is assigned.
 */
#nullable disable
namespace DalveTra.MeteoStation.Mobile.Models;

using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Maui.Controls;

public class AgroStatisticsGroupModel : ListGroup<AgroStatisticsItemModel>, INotifyPropertyChanged
{
    private DateRangeModel dateRange;
    private Command acceptCommand;

    public DateRangeModel DateRange
    {
        get { return this.dateRange; }
        set
        {
            // Assigning the value already held returns early, so bound views are not refreshed for
            // a no-op set.
            if (this.dateRange == value)
            {
                return;
            }

            this.dateRange = value;
            this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.DateRange)));
        }
    }

    public Command AcceptCommand
    {
        get
        {
            return acceptCommand;
        }

        set
        {
            if (acceptCommand == value)
            {
                return;
            }

            acceptCommand = value;
            this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.AcceptCommand)));
        }
    }

    public AgroStatisticsGroupModel()
    {
    }

    public AgroStatisticsGroupModel(
        string key,
        DateRangeModel dateRange,
        IEnumerable<AgroStatisticsItemModel> items)
        : base(key, items)
    {
        // Writes the field directly, so construction raises no change notification.
        this.dateRange = dateRange;
    }
}
