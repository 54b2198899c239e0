/*
 * Bindable schedule entry that pairs a key of any type with an alert level and display text.
 * Changing Code raises PropertyChanged for both Code and the Sign string derived from it, so bound
 * views refresh the glyph as well. Setting Code to the value it already holds raises nothing. Text
 * can be reassigned but raises no notification.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Mobile.Models.Alarm
{
    public class ScheduleListItemModel<TKey> : IScheduleListItemModel, INotifyPropertyChanged
    {
        private AlertLevel code;

        public TKey Key { get; }

        /// <summary>
        /// Glyph picked by level; any level other than Normal or Warning yields an empty string.
        /// </summary>
        public string Sign
            => Code switch
            {
                AlertLevel.Normal => "\xF058",
                AlertLevel.Warning => "\xF05E",
                _ => string.Empty
            };

        public AlertLevel Code
        {
            get => code;
            set
            {
                if (code == value)
                    return;

                code = value;
                // Sign has no setter of its own, so its change must be announced here alongside
                // Code.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Code)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Sign)));
            }
        }

        /// <summary>
        /// Toggles only between Normal and Warning; any other level is left unchanged and raises no
        /// event.
        /// </summary>
        public void InvertCode()
        {
            if (Code == AlertLevel.Normal)
                Code = AlertLevel.Warning;
            else if (Code == AlertLevel.Warning)
                Code = AlertLevel.Normal;
        }

        public string Text { get; set; }

        public ScheduleListItemModel(TKey key, AlertLevel code, string text)
        {
            Key = key;
            Code = code;
            Text = text;
        }

        public ScheduleListItemModel(KeyValuePair<TKey, AlertLevel> pair, string text)
            : this(pair.Key, pair.Value, text)
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
