/*
 * Builds per-device push topic names from device serials, and holds the payload keys and channel
 * names used with those topics. GenerateTopics calls GetTopics once for each of the admin, guard
 * and tracking prefixes, so the result is grouped by prefix and keeps serial order within each
 * group. For example, serials "A1" and "B2" yield admin-A1, admin-B2, guard-A1, guard-B2,
 * tracking-A1, tracking-B2. The input sequence is enumerated three times, once per prefix.
 */
namespace DalveTra.MeteoStation.Messaging.Services.Firebase
{
    public static class TopicBuilder
    {
        public const string PayloadKey_Prefix = "meteobot.";
        public const string PayloadKey_Admin = "meteobot.admin";
        public const string PayloadKey_Device = "meteobot.device";
        public const string PayloadKey_Guard = "meteobot.guard";
        public const string PayloadKey_Sensor = "meteobot.sensor";
        public const string PayloadKey_Trigger = "meteobot.trigger";
        public const string PayloadKey_TrackingAlarm = "meteobot.tracking";

        public const string TopicPrefix_Admin = "admin-";
        public const string TopicPrefix_Guard = "guard-";
        public const string TopicPrefix_TrackingAlarm = "tracking-";

        public const string ChannelDefault = "Default";
        public const string ChannelShare = "Share";
        public const string ChannelAlarms = "Alarms";
        public const string ChannelAlarmsCritical = "AlarmsCritical";
        public const string ChannelAlarmsWarning = "AlarmsWarning";
        public const string ChannelAlarmsNormal = "AlarmsNormal";

        public static IEnumerable<string> GenerateTopics(IEnumerable<string> ownDevicesSerialHexList)
        {
            var retVal = new List<string>();

            retVal.AddRange(GetTopics(ownDevicesSerialHexList, TopicPrefix_Admin));
            retVal.AddRange(GetTopics(ownDevicesSerialHexList, TopicPrefix_Guard));
            retVal.AddRange(GetTopics(ownDevicesSerialHexList, TopicPrefix_TrackingAlarm));

            return retVal;
        }

        private static IEnumerable<string> GetTopics(IEnumerable<string> ownDevicesSerialHexList, string topicPrefix)
        {
            var retVal = new List<string>();
            foreach (var serial in ownDevicesSerialHexList)
            {
                // Plain concatenation: the prefix's trailing dash is the only separator. Duplicate
                // serials give duplicate topics, and an empty input gives an empty list.
                var topic = topicPrefix + serial;
                retVal.Add(topic);
            }

            return retVal;
        }
    }
}
