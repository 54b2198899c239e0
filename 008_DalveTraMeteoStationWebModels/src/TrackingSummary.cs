/*
 * Models a tracked route. TrackingSummary holds a list of TrackerLocation points, alarm times, an
 * optional tracking start and end, an optional extension span and whether an alarm is active. Each
 * TrackerLocation holds an optional timestamp, its locations, an alarm flag, model and type text
 * and measure info.
 */
using System;
using System.Collections.Generic;

namespace DalveTra.MeteoStation.Web.Models
{
    public class TrackerLocation
    {
        #region Properties

        public DateTimeOffset? Timestamp { get; set; }

        public Location[] Locations { get; set; }

        public bool IsAlarm { get; set; }

        public string Model { get; set; }

        public string Type { get; set; }

        public MeasureInfoModel MeasureInfo { get; set; }

        #endregion
    }

    public class TrackingSummary
    {
        #region Properties

        public List<TrackerLocation> Path { get; set; }

        public List<DateTimeOffset> AlarmTimestamps { get; set; }

        public DateTimeOffset? TrackingStart { get; set; }

        public DateTimeOffset? TrackingEnd { get; set; }

        public TimeSpan? ExtensionTimeSpan { get; set; }

        public bool IsAlarmActive { get; set; }

        #endregion

    }
}
