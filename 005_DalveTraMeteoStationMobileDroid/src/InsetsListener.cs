using System;
using AndroidX.Core.View;

namespace DalveTra.MeteoStation.Mobile.Droid
{
    /// <summary>
    /// Applies the system bar insets to a view, for activities that Android 15 draws edge to edge.
    /// </summary>
    internal class InsetsListener : Java.Lang.Object, IOnApplyWindowInsetsListener
    {
        private readonly Func<Android.Views.View, WindowInsetsCompat, WindowInsetsCompat> apply;

        public InsetsListener(Func<Android.Views.View, WindowInsetsCompat, WindowInsetsCompat> apply)
        {
            this.apply = apply;
        }

        /// <summary>
        /// Pads the view by the system bars and display cutout, so its content stays clear of them.
        /// </summary>
        internal static WindowInsetsCompat ShrinkFromEdgeToEdge(Android.Views.View view, WindowInsetsCompat insets)
        {
            var bars = insets.GetInsets(WindowInsetsCompat.Type.SystemBars() | WindowInsetsCompat.Type.DisplayCutout());
            view.SetPadding(bars.Left, bars.Top, bars.Right, bars.Bottom);
            return WindowInsetsCompat.Consumed;
        }

        public WindowInsetsCompat OnApplyWindowInsets(Android.Views.View v, WindowInsetsCompat insets)
        {
            return apply(v, insets);
        }
    }
}
