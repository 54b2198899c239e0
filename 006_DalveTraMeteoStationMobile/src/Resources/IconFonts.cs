/*
 * Named code points for two icon fonts, so views can set a label's text to a constant instead of a
 * raw escape. Each string is a single character in the Unicode private use area. It shows the
 * named icon only when the text is drawn in a font that maps that code point. FontAwesome is
 * public. Ionic has no access modifier and is therefore internal to this assembly.
 */
namespace DalveTra.MeteoStation.Mobile.Resources
{
    /// <summary>
    /// Constants for the FontAwesome font. Hex digits appear in upper or lower case, which makes no
    /// difference to the character.
    /// </summary>
    public static class FontAwesome
    {
        public const string Hamburger = "\uf0c9";
        public const string Home = "\uf015";
        public const string OptionsHorizontal = "\uf141";
        public const string OptionsVertical = "\uf142";
        public const string AngleLeft = "\uf104";
        public const string ChevronLeft = "\uf053";
        public const string Cog = "\uF013";
        public const string Cogs = "\uF085";
        public const string Sliders = "\uF1DE";
        public const string Wrench = "\uF0AD";
        public const string Lightning = "\uF0E7";
        public const string Redo = "\uF01E";
        public const string Undo = "\uF0E2";
        /// <summary>
        /// Holds the same code point as Redo, so both constants show the same glyph.
        /// </summary>
        public const string Refresh = "\uF01E";
        public const string Recycle = "\uF021";
        public const string Power = "\uF011";
        public const string ArrowLeft = "\uF060";
        public const string ArrowRight = "\uF061";
        public const string ArrowDown = "\uF063";
        public const string Table = "\uF0CE";
        public const string AreaChart = "\uF1FE";
        public const string BarChart = "\uF080";
        public const string LineChart = "\uF201";
        public const string MapMarker = "\uF041";
        public const string MapPin = "\uF276";
        public const string Map = "\uF279";
        public const string MapO = "\uF278";
        public const string List = "\uF03A";
        public const string ListAlt = "\uF022";
        public const string ListUl = "\uF0CA";
        public const string ListOl = "\uF0CB";
        public const string ExclamationTriangle= "\uF071";
        public const string Clone = "\uF24D";
        public const string ThLarge = "\uF009";
        public const string Th = "\uF00A";
        public const string Calendar = "\uF073";
        public const string Clock = "\uF017";
        public const string Square = "\uF0C8";
        public const string CrossHairs = "\uF05B";
        public const string Globe = "\uF0AC";
        public const string Pencil = "\uF040";
        public const string Trash = "\uF1F8";
        public const string Eye = "\uF06E";
        public const string EyeSlash = "\uF070";
        public const string Plus = "\uF067";
        public const string Man = "\uF183";
        public const string ManPosition = "\uF21D";
        public const string PointDown = "\uF0a7";
        public const string FileExcel = "\uF1c3";
        public const string FileAltLight = "\uF0f6";
        public const string FileAltSolid = "\uF15c";
        public const string BellOutline = "\uF0a2";
        public const string BellFill = "\uF0f3";
        public const string BellOutlineCrossed = "\uF1f7";
        public const string BellFillCrossed = "\uF1f6";
        public const string CirclePlusMark = "\uF055";
        public const string CircleMinusMark = "\uF056";
        public const string CircleCheckMark = "\uF058";
        public const string CircleCrossMark = "\uF057";
        public const string CircleInfoMark = "\uF05a";
        public const string CircleExclamationMark = "\uF06a";
        public const string CircleQuestionMark = "\uF059";
        public const string CircleDeny = "\uF05e";
        public const string Bluetooth = "\uF294";
        public const string GPS = "\uF124";
        public const string WiFi = "\uF1EB";
        public const string Search = "\uF002";
        /// <summary>
        /// The five battery levels use consecutive code points from full down to empty.
        /// </summary>
        public const string BatteryFull = "\uF240";
        public const string BatteryHigh = "\uF241";
        public const string BatteryMedium = "\uF242";
        public const string BatteryLow = "\uF243";
        public const string BatteryEmpty = "\uF244";
        /// <summary>
        /// Holds the same code point as CircleExclamationMark, so both constants show the same
        /// glyph.
        /// </summary>
        public const string TriangleExclamationMark = "\uF06a";
        /// <summary>
        /// TriangleDown and TriangleUp are adjacent code points.
        /// </summary>
        public const string TriangleDown = "\uF0D7";
        public const string TriangleUp = "\uF0D8";
    }

    /// <summary>
    /// Constants for the Ionic font, usable only inside this assembly.
    /// </summary>
    static class Ionic
    {
        public const string CheckMark = "\uF122";
        public const string Edit = "\uF2BF";
        public const string Trash = "\uF252";
        public const string Eye = "\uF133";
        public const string EyeDisabled = "\uF306";
        /// <summary>
        /// The three bell variants use consecutive code points.
        /// </summary>
        public const string BellOutline = "\uF399";
        public const string BellCrossed = "\uF39A";
        public const string BellFull = "\uF39B";
        /// <summary>
        /// Speaker and SpeakerMuted are adjacent code points, with the muted one first.
        /// </summary>
        public const string Speaker = "\uF3BA";
        public const string SpeakerMuted = "\uF3B9";
        public const string CircleCheckMark= "\uF120";
        public const string CircleCrossMark= "\uF128";
        public const string Filter = "\uF31B";
        public const string SkipToPrevious = "\uF4AB";
        public const string SkipToNext = "\uF4AD";
    }
}
