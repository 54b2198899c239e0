/*
 * Android label renderer that replaces the native text view's typeface with one loaded from an app
 * asset named by the Forms label's FontFamily. It does this when an element is attached and again
 * whenever FontFamily changes, and each time it reapplies the element's font size in dip.
 */
using Android.Content;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Label = Xamarin.Forms.Label;

using ETypeface = DalveTra.MeteoStation.Mobile.Droid.Extensions.ETypeface;
using ComponentModel = System.ComponentModel;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class CustomLabelRenderer : LabelRenderer
    {
        public CustomLabelRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            UpdateFontFace(Element?.FontFamily);
        }

        protected override void OnElementPropertyChanged(object sender, ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == Label.FontFamilyProperty.PropertyName)
            {
                UpdateFontFace((sender as Label).FontFamily);
            }
        }


        private void UpdateFontFace(Object fontFamily)
        {
            string font = Convert.ToString(fontFamily);
            // A null or empty family leaves the native typeface and text size exactly as the base
            // renderer set them.
            if (!string.IsNullOrEmpty(font))
            {
                Control.Typeface = ETypeface.CreateFromAsset(Context, font);
                Control.SetTextSize(Android.Util.ComplexUnitType.Dip, (float)Element.FontSize);
            }
        }
    }
}
