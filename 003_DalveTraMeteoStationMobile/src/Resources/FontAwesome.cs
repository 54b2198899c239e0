namespace DalveTra.MeteoStation.Mobile.Resources
{
    /// <summary>
    /// Public, unlike the internal Ionic class, so code outside this assembly can use these names
    /// too.
    /// </summary>
    public static class FontAwesome
    {
        public const string Hamburger = "\uf0c9";
        public const string Home = "\uf015";
        public const string OptionsHorizontal = "\uf141";
        public const string OptionsVertical = "\uf142";
        public const string AngleLeft = "\uF104";
        public const string ChevronLeft = "\uF053";
        public const string MediaPrevious = "\uf048";
        public const string MediaRewindStart = "\uf049";
        public const string MediaRewind = "\uF04A";
        public const string MediaPlay = "\uf04b";
        public const string MediaPause = "\uf04c";
        public const string MediaStop = "\uf04d";
        public const string MediaFastForward = "\uF04E";
        public const string MediaFastForwardEnd = "\uF050";
        public const string MediaNext = "\uF051";
        public const string MediaEject = "\uf052";
        public const string Cog = "\uF013";
        public const string Cogs = "\uF085";
        public const string Sliders = "\uF1DE";
        public const string Wrench = "\uf0ad";
        public const string Lightning = "\uf0e7";
        public const string Redo = "\uf01e";
        public const string Undo = "\uF0E2";
        public const string UndoOne = "\uF112";
        public const string UndoAll = "\uF122";
        /// <summary>
        /// Equal to Redo, so comparing a string against both names cannot tell which one was used.
        /// </summary>
        public const string Refresh = "\uF01E";
        public const string Recycle = "\uF021";
        public const string Power = "\uF011";
        public const string ArrowLeft = "\uF060";
        public const string ArrowRight = "\uF061";
        public const string ArrowDown = "\uf063";
        public const string ArrowSwap = "\uF0EC";
        public const string Table = "\uF0CE";
        public const string AreaChart = "\uF1FE";
        public const string BarChart = "\uf080";
        public const string LineChart = "\uF201";
        public const string MapMarker = "\uF041";
        public const string MapPin = "\uF276";
        public const string Map = "\uF279";
        public const string MapO = "\uF278";
        public const string List = "\uf03a";
        public const string ListAlt = "\uF022";
        public const string ListUl = "\uf0ca";
        public const string ListOl = "\uf0cb";
        public const string ExclamationTriangle = "\uF071";
        public const string Clone = "\uF24D";
        public const string ThLarge = "\uf009";
        public const string Th = "\uf00a";
        public const string Calendar = "\uf073";
        public const string Clock = "\uf017";
        public const string Square = "\uF0C8";
        public const string CrossHairs = "\uF05B";
        public const string Globe = "\uF0AC";
        public const string Pencil = "\uf040";
        public const string Trash = "\uF1F8";
        public const string Eye = "\uf06e";
        public const string EyeSlash = "\uF070";
        public const string Plus = "\uF067";
        public const string Woman = "\uF182";
        public const string Man = "\uF183";
        public const string ManHandsUp = "\uf1ae";
        public const string ManPosition = "\uF21D";
        public const string PointDown = "\uF0A7";
        public const string FileExcel = "\uF1C3";
        public const string FileAltLight = "\uF0F6";
        public const string FileAltSolid = "\uF15C";
        public const string BellOutline = "\uF0A2";
        public const string BellFill = "\uF0F3";
        public const string BellOutlineCrossed = "\uF1F7";
        public const string BellFillCrossed = "\uF1F6";
        public const string CirclePlusMark = "\uF055";
        public const string CircleMinusMark = "\uF056";
        public const string CircleCheckMark = "\uF058";
        public const string CircleCrossMark = "\uF057";
        public const string CircleInfoMark = "\uF05A";
        public const string CircleExclamationMark = "\uF06A";
        public const string CircleQuestionMark = "\uF059";
        public const string CircleDeny = "\uF05E";
        public const string Bluetooth = "\uF294";
        public const string GPS = "\uF124";
        public const string WiFi = "\uF1EB";
        public const string Search = "\uF002";
        public const string BatteryFull = "\uF240";
        public const string BatteryHigh = "\uF241";
        public const string BatteryMedium = "\uF242";
        public const string BatteryLow = "\uF243";
        public const string BatteryEmpty = "\uF244";
        /// <summary>
        /// Equal to CircleExclamationMark, so the two names yield identical strings.
        /// </summary>
        public const string TriangleExclamationMark = "\uf06a";
        public const string TriangleDown = "\uF0D7";
        public const string TriangleUp = "\uF0D8";
        public const string Pin = "\uF08D";
        public const string Cloud = "\uF0C2";
        public const string CloudDown = "\uF0ED";
        public const string CloudUp = "\uF0EE";
        public const string Doctor = "\uF0F0";
        public const string DoctorAlt = "\uF0F1";
        public const string Cut = "\uF0C4";
        public const string Copy = "\uF0C5";
        public const string Paste = "\uF0EA";
    }
}
