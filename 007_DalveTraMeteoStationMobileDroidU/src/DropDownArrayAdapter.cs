/*
 * Feeds text rows to an Android spinner with an optional typeface and font size. The same styling
 * is applied to the closed view and to each drop-down row, and drop-down rows also get a solid
 * ListColor background.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class DropDownArrayAdapter : ArrayAdapter
    {
        public Typeface Typeface { get; set; }
        public float? FontSize { get; set; }
        public Color ListColor { get; set; }

        public DropDownArrayAdapter(Context context, int resource) : base(context, resource)
        {
        }

        protected DropDownArrayAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var textview = (TextView)base.GetView(position, convertView, parent);
            // A null Typeface keeps the layout's own typeface.
            textview.Typeface = Typeface ?? textview.Typeface;
            if (FontSize.HasValue)
            {
                // The TextView.TextSize setter interprets the value in sp.
                textview.TextSize = FontSize.Value;
            }
            return textview;
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            var textview = (TextView)base.GetDropDownView(position, convertView, parent);
            textview.Typeface = Typeface ?? textview.Typeface;
            if (FontSize.HasValue)
            {
                textview.TextSize = FontSize.Value;
            }
            // Only drop-down rows get this background; the closed spinner view keeps its own.
            textview.Background = new ColorDrawable(ListColor);

            return textview;
        }
    }
}
