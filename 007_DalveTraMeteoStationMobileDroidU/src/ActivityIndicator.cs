/*
 * A ProgressBar subclass that survives bad saved state, plus a Xamarin.Forms renderer that uses it
 * as the native spinner for an ActivityIndicator element. The renderer creates the control once,
 * then keeps its tint and visibility in step with the element's Color and IsRunning properties,
 * both when the element is attached and whenever either property changes.
 */
using Android.Content;
using Android.OS;
using Android.Widget;
using AndroidX.AppCompat.App;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using DalveTra.MeteoStation.Mobile.Droid.UI;

using AWidget = Android.Widget;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class ActivityIndicator : AWidget.ProgressBar
    {
        public ActivityIndicator(Context context) : base(context) { }
        /// <summary>
        /// If the base restore throws on the given parcelable, the catch restores the view's own
        /// freshly saved state instead, so a mismatched parcel ends in a plain reset rather than an
        /// exception.
        /// </summary>
        public override void OnRestoreInstanceState(IParcelable state)
        {
            //Internal management for save and restore instance
            try
            {
                base.OnRestoreInstanceState(state);
            }
            catch
            {
                base.OnRestoreInstanceState(OnSaveInstanceState());
            }

        }
    }
}


namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class ActivityIndicatorRenderer : ViewRenderer<Xamarin.Forms.ActivityIndicator, ActivityIndicator>
    {
        public ActivityIndicatorRenderer(Context context) : base(context) { }
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.ActivityIndicator> e)
        {
            base.OnElementChanged(e);
            // The native control is created only on the first element change; later changes reuse
            // it and just reapply color and visibility.
            if (Control == null)
            {
                var indicator = new ActivityIndicator(Context) { Indeterminate = true };
                SetNativeControl(indicator);
            }
            UpdateColor();
            UpdateVisibility();
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == Xamarin.Forms.ActivityIndicator.IsRunningProperty.PropertyName)
            {
                UpdateVisibility();
            }
            else if (e.PropertyName == Xamarin.Forms.ActivityIndicator.ColorProperty.PropertyName)
            {
                UpdateColor();
            }
        }

        private void UpdateColor()
        {

            if (Element == null || Control == null)
            {
                return;
            }

            var color = Element.Color;
            // Color.Default means no color was set, so any earlier filter is cleared and the
            // drawable falls back to its own look. SrcIn tints only the spinner's drawn pixels and
            // keeps their shape and alpha.
            if (color != Color.Default)
            {
                Control.IndeterminateDrawable?.SetColorFilter(color.ToAndroid(), global::Android.Graphics.PorterDuff.Mode.SrcIn);
                return;
            }

            Control.IndeterminateDrawable?.ClearColorFilter();
        }
        private void UpdateVisibility()
        {
            if (Element == null || Control == null)
            {
                return;
            }
            // Invisible rather than Gone, so a stopped spinner keeps its place in the layout.
            Control.Visibility = Element.IsRunning ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Invisible;
        }
    }
}
