/*
 * Array adapter that restyles each row view produced by the base adapter. An optional typeface and
 * font size apply to both the closed spinner view and the dropdown rows, an optional text colour
 * applies to the closed view only, and each dropdown row gets a solid background colour. Both
 * overrides cast the base view to TextView, so the row layouts must produce one.
 */
using System;

using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Widget;


namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class DropDownArrayAdapter : ArrayAdapter
    {
        public Typeface Typeface { get; set; }
        public float? FontSize { get; set; }
        public Color ListColor { get; set; }
        public Color? TextColor { get; set; }

        public DropDownArrayAdapter(Context context, int resource) : base(context, resource)
        {
        }

        /// <summary>
        /// Constructor used by the Android runtime when it wraps an existing Java instance.
        /// </summary>
        protected DropDownArrayAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
        {
            var view = (TextView)base.GetView(position, convertView, parent);

            // A null Typeface keeps whatever typeface the row layout supplied.
            view.Typeface = Typeface ?? view.Typeface;
            // When FontSize is null, the current size is left as it is; TextSize is read in pixels
            // but set in sp, so reassigning it would change the size.
            if (FontSize.HasValue)
            {
                view.TextSize = FontSize.Value;
            }

            if (TextColor.HasValue)
            {
                view.SetTextColor(TextColor.Value);
            }
            return view;
        }

        public override Android.Views.View GetDropDownView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
        {
            var view = (TextView)base.GetDropDownView(position, convertView, parent);

            view.Typeface = Typeface ?? view.Typeface;
            if (FontSize.HasValue)
            {
                view.TextSize = FontSize.Value;
            }

            // ListColor is not nullable, so every dropdown row gets a new background drawable,
            // even when the colour was never set.
            view.Background = new ColorDrawable(ListColor);

            return view;
        }
    }
}
