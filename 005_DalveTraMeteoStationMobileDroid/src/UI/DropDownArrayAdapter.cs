/*
 * ArrayAdapter that styles the views it builds. Both the collapsed selection and the drop-down
 * rows get an optional typeface and font size. The collapsed view can also get a text color, and
 * each row gets a ListColor background. The properties are read each time a view is built, so a
 * change applies to views built or rebound afterwards.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace DalveTra.MeteoStation.Mobile.Droid.UI;

public class DropDownArrayAdapter : ArrayAdapter
{
    public Typeface Typeface { get; set; }

    public float? FontSize { get; set; }

    public Color ListColor { get; set; }

    public Color? TextColor { get; set; }

    public DropDownArrayAdapter(Context context, int resource) : base(context, resource)
    {
    }

    protected DropDownArrayAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
    {
    }

    public override View GetView(int position, View convertView, ViewGroup parent)
    {
        // The cast requires the item resource to produce a TextView.
        var textView = (TextView)base.GetView(position, convertView, parent);

        // A null Typeface keeps the font from the base layout. FontSize is applied through
        // TextSize, which Android reads as scaled pixels.
        textView.Typeface = Typeface ?? textView.Typeface;
        if (FontSize != null) textView.TextSize = FontSize.Value;

        if (TextColor != null)
        {
            textView.SetTextColor(TextColor.Value);
        }

        return textView;
    }

    public override View GetDropDownView(int position, View convertView, ViewGroup parent)
    {
        var textView = (TextView)base.GetDropDownView(position, convertView, parent);

        textView.Typeface = Typeface ?? textView.Typeface;
        if (FontSize != null) textView.TextSize = FontSize.Value;
        // Unlike in GetView, every row gets a new ListColor background, and TextColor is not
        // applied to rows.
        textView.Background = new ColorDrawable(ListColor);

        return textView;
    }
}
