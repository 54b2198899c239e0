/*
 * A bindable holder for an export's start date, end date and aggregation interval string, each
 * raising PropertyChanged when it is set.
 */
using DalveTra.MeteoStation.Mobile.Converters;
using DalveTra.MeteoStation.Mobile.Extensions;
using System;
using System.ComponentModel;

namespace DalveTra.MeteoStation.Mobile.Models
{
    public class ExportRangeModel : INotifyPropertyChanged
    {
        private DateTime? startDate;
        public DateTime? StartDate
        {
            get
            {
                return startDate;
            }
            set
            {
                // There is no equality check, so every assignment raises PropertyChanged, even
                // when the value is unchanged. The property names are passed as string literals,
                // so renaming a property means updating its string too.
                startDate = value;
                OnPropertyChanged("StartDate");
            }
        }

        private DateTime? endDate;
        public DateTime? EndDate
        {
            get
            {
                return endDate;
            }
            set
            {
                endDate = value;
                OnPropertyChanged("EndDate");
            }
        }

        private string aggregationInterval;
        public string AggregationInterval
        {
            get
            {
                return aggregationInterval;
            }
            set
            {
                // The interval is kept as free text; nothing here checks it against the dates.
                aggregationInterval = value;
                OnPropertyChanged("AggregationInterval");
            }
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
