/*
 * Renders the shared TextEntry on Android with a custom edit text, a rounded bordered background
 * and a custom typeface. It also keeps the native paste filter in step with the element's
 * FilterPasteRegex property.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using DalveTra.MeteoStation.Mobile.Droid.Extensions;
using DalveTra.MeteoStation.Mobile.Droid.Platform;
using System.ComponentModel;
using Xamarin.Forms.Platform.Android;
using FormsEntry = Xamarin.Forms.Entry;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class TextEntryRenderer : EntryRenderer
    {
        private GradientDrawable _normal;

        public TextEntryRenderer(Context context) : base(context)
        {
        }

        protected override FormsEditText CreateNativeControl()
        {
            var control = new TextEntry(Context);
            return control;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Entry> e)
        {
            base.OnElementChanged(e);

            if (Control != null && e.NewElement != null)
            {
                // The cast throws InvalidCastException if this renderer is used for a plain Entry.
                var entry = (Mobile.UI.TextEntry)e.NewElement;
                Control.Typeface = ETypeface.CreateFromAsset(Context, Element.FontFamily);
                _normal = new Android.Graphics.Drawables.GradientDrawable();
                _normal.SetColor(entry.BackgroundColor.ToAndroid());
                _normal.SetStroke(entry.BorderWidth, entry.BorderColor.ToAndroid());
                // Only the corner radius is scaled by display density, turning device-independent
                // units into pixels, e.g. 8 at density 2.75 gives 22 px. The border width reaches
                // SetStroke unscaled.
                _normal.SetCornerRadius(entry.BorderRadius * Setup.DisplayDensity);
                Control.SetBackground(_normal);
                Control.Gravity |= GravityFlags.CenterVertical;
            }

            // Runs even without a new element; the type checks inside make it do nothing then.
            UpdateFilterPasteRegex();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Later changes to the filter property are copied again so the native control matches.
            if (e.PropertyName == Mobile.UI.TextEntry.FilterPasteRegexProperty.PropertyName)
            {
                UpdateFilterPasteRegex();
            }
        }

        private void UpdateFilterPasteRegex()
        {
            if (Element is Mobile.UI.TextEntry textEntry && Control is TextEntry entry)
            {
                entry.FilterPasteRegex = textEntry.FilterPasteRegex;
            }
        }
    }
}
