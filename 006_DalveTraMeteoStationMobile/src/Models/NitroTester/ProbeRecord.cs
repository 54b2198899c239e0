/*
 * Pairs a timestamped tester reading with a timestamped position, plus a validity flag.
 */
namespace DalveTra.MeteoStation.Mobile.Models.NitroTester
{
    public class ProbeRecord
    {
        public bool IsValid { get; set; }
        public TimestampedItem<TesterRecord> Tester { get; set; }
        public TimestampedItem<PositionRecord> Position { get; set; }
    }
}
