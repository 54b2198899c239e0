/*
 * Change-notifying schedule list entry with an alert level code, a sign, text and an InvertCode
 * operation.
 */
using DalveTra.MeteoStation.Web.Models.Enum;
using System.ComponentModel;

namespace DalveTra.MeteoStation.Mobile.Models.Alarm
{
    public interface IScheduleListItemModel : INotifyPropertyChanged
    {
        AlertLevel Code { get; }
        string Sign { get; }
        string Text { get; }

        void InvertCode();
    }
}
