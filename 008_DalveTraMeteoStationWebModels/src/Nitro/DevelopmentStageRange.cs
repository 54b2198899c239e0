/*
 * Holds an inclusive byte interval with an optional key and title. Contains counts both bounds as
 * inside, so a 21–23 range holds 21, 22 and 23; if Start exceeds End, no value is contained.
 */
namespace DalveTra.MeteoStation.Web.Models.Nitro
{
    public struct DevelopmentStageRange
    {
        /// <summary>
        /// Stays null when the range is built without a key, and in the default struct value.
        /// </summary>
        public byte? Key { get; set; }

        public byte Start { get; set; }

        public byte End { get; set; }

        public string Title { get; set; }

        public DevelopmentStageRange(byte key, byte start, byte end, string title = null)
        {
            this.Key = key;
            this.Start = start;
            this.End = end;
            this.Title = title;
        }

        public DevelopmentStageRange(byte start, byte end, string title = null)
        {
            this.Key = null;
            this.Start = start;
            this.End = end;
            this.Title = title;
        }

        /// <summary>
        /// Tests whether the range contains the value.
        /// </summary>
        public bool Contains(byte value) => (this.Start <= value) && (value <= this.End);
    }
}
