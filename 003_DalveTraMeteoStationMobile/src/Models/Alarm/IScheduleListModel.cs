/*
 * Change-notifying schedule list exposing its entries as an IScheduleListItemModel array.
 */
using System.ComponentModel;

namespace DalveTra.MeteoStation.Mobile.Models.Alarm
{
    public interface IScheduleListModel : INotifyPropertyChanged
    {
        IScheduleListItemModel[] Items { get; }
    }
}
