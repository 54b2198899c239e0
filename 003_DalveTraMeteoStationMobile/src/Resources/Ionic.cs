/*
 * Holds one-character icon strings that only code in this assembly can see. Several names also
 * exist in FontAwesome (Trash, Eye, BellOutline, UndoAll, UndoOne, CrossHairs, CircleCheckMark,
 * CircleCrossMark) but hold different values there, so switching the class qualifier changes the
 * character drawn.
 */
namespace DalveTra.MeteoStation.Mobile.Resources
{
    internal static class Ionic
    {
        public const string CheckMark = "\uf122";
        public const string Edit = "\uf2BF";
        public const string Trash = "\uf252";
        public const string Eye = "\uf133";
        public const string EyeDisabled = "\uf306";
        public const string BellOutline = "\uf399";
        public const string BellCrossed = "\uf39a";
        public const string BellFull = "\uf39b";
        public const string Speaker = "\uf3ba";
        public const string SpeakerMuted = "\uf3b9";
        public const string CircleCheckMark = "\uf120";
        public const string CircleCrossMark = "\uf128";
        public const string Filter = "\uF31B";
        public const string SkipToPrevious = "\uF4AB";
        public const string SkipToNext = "\uF4AD";
        public const string UndoAll = "\uf21d";
        public const string UndoOne = "\uf21e";
        public const string CrossHairs = "\uF2E9";
        public const string Phone = "\uF2D2";
        public const string TickDouble = "\uf382";
        public const string TickSingle = "\uf383";
    }
}
