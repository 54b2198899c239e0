/*
 * Android time picker renderer for TimeEntry views that draws the native control on one
 * GradientDrawable built from the element's background colour, border width and colour, and corner
 * radius. The drawable is created for each new element and filled by the same three update methods
 * that later run on property changes. It is then set as the control's background. Each update
 * method does nothing until that drawable exists.
 */
using DalveTra.MeteoStation.Mobile.UI;
using DalveTra.MeteoStation.Mobile.Droid.Platform;

using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using ETypeface = DalveTra.MeteoStation.Mobile.Droid.Extensions.ETypeface;
using ComponentModel = System.ComponentModel;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class CustomTimePickerRenderer : TimePickerRenderer
    {
        private GradientDrawable _normal;

        public CustomTimePickerRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.TimePicker> e)
        {
            base.OnElementChanged(e);
            if (Control != null && e.NewElement != null)
            {
                // The direct cast throws if this renderer is given a plain TimePicker rather than
                // a TimeEntry.
                var view = (TimeEntry)e.NewElement;
                Control.Typeface = ETypeface.CreateFromAsset(Context, Element.FontFamily);

                _normal = new GradientDrawable();

                OnBackgroundColorChanged(view);
                OnBorderChanged(view);
                OnBorderRadiusChanged(view);

                Control.SetBackground(_normal);
                Control.Gravity = GravityFlags.CenterVertical;

            }
        }

        protected override void OnElementPropertyChanged(object sender, ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            var view = (sender as TimeEntry);

            if (e.PropertyName == TimeEntry.BackgroundColorProperty.PropertyName) OnBackgroundColorChanged(view);
            // There is no separate width branch, so a width change alone is not reapplied; a
            // colour change resets the stroke and picks up the current width with it.
            if (e.PropertyName == TimeEntry.BorderColorProperty.PropertyName) OnBorderChanged(view);
            if (e.PropertyName == TimeEntry.BorderRadiusProperty.PropertyName) OnBorderRadiusChanged(view);
        }

        private void OnBackgroundColorChanged(TimeEntry element)
        {
            if (_normal != null)
            {
                _normal.SetColor(element.BackgroundColor.ToAndroid());
            }
        }

        private void OnBorderChanged(TimeEntry element)
        {
            if (_normal != null)
            {
                // The border width is passed unscaled as pixels, while the corner radius below is
                // scaled by display density.
                _normal.SetStroke(element.BorderWidth, element.BorderColor.ToAndroid());
            }
        }

        private void OnBorderRadiusChanged(TimeEntry element)
        {
            if (_normal != null)
            {
                // BorderRadius is treated as device-independent units: 8 at density 2.0 gives a
                // 16-pixel corner radius.
                _normal.SetCornerRadius(element.BorderRadius * Setup.DisplayDensity);
            }
        }
    }
}
