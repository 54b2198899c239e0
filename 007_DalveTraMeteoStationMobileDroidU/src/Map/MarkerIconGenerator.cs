/*
 * Base for marker icon builders. A subclass calls Init with a background drawable, a layout and a
 * MarkerStyle. Init loads the drawable, inflates the layout as an AppCompatTextView, applies the
 * text color, size, shadow and typeface, and hands both to a maps-utils IconGenerator, which
 * renders text on the background. The results are exposed through Drawable, Descriptor and
 * Generator, whose setters are protected for subclasses.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Gms.Maps.Model;
using Android.Util;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content.Resources;
using DalveTra.MeteoStation.Mobile.Droid.Extensions;
using Com.Google.Maps.Android.UI;
using Xamarin.Forms.Platform.Android;
using Android.Widget;
using Android.Views;

namespace DalveTra.MeteoStation.Mobile.Droid.UI.Map
{
    abstract class MarkerIconGenerator
    {
        /// <summary>
        /// This typeface cache is static, so it is shared by every instance and subclass. It is
        /// keyed by font name, and entries are never removed.
        /// </summary>
        static Dictionary<string, Typeface> typefaces = new Dictionary<string, Typeface>();

        Typeface GetOrCreateTypeface(Context context, string name)
        {
            // A null name makes ContainsKey throw ArgumentNullException, so style.Typeface must be
            // set.
            if (typefaces.ContainsKey(name))
            {
                return typefaces[name];
            }

            Typeface typeface = ETypeface.CreateFromAsset(context, name);
            typefaces.Add(name, typeface);

            return typeface;
        }

        public Drawable Drawable { get; protected set; }
        public BitmapDescriptor Descriptor { get; protected set; }
        public IconGenerator Generator { get; protected set; }

        protected void Init(Context context, int drawableResourceId, int layoutResourceId, Mobile.UI.Map.MarkerStyle style)
        {
            TextView textview = InitAppCompat(context, drawableResourceId, layoutResourceId);
            textview.SetTextColor(style.TextColor.ToAndroid());
            // The text size is applied in sp only when the style gives one; otherwise the layout's
            // size stays.
            if (style.TextSize != null)
                textview.SetTextSize(ComplexUnitType.Sp, (float)style.TextSize);

            // A shadow with radius 5 and offset (2, 2) in ColorDark is added only when TextShadow
            // is true.
            if (style.TextShadow)
                textview.SetShadowLayer(5.0F, 2.0F, 2.0F, Mobile.UI.Map.MarkerStyle.ColorDark.ToAndroid());
            textview.Typeface = GetOrCreateTypeface(context, style.Typeface);


            Generator = new Com.Google.Maps.Android.UI.IconGenerator(context);
            // InitAppCompat must run before this line, because it is what sets Drawable.
            Generator.SetBackground(Drawable);
            Generator.SetContentView(textview);
        }

        protected TextView InitAppCompat(Context context, int drawableResourceId, int layoutResourceId)
        {
            Drawable = ResourcesCompat.GetDrawable(context.Resources, drawableResourceId, null);

            // The layout's root view must be an AppCompatTextView; any other root makes this cast
            // throw.
            var appCompatTextView = (AppCompatTextView)LayoutInflater.From(context).Inflate(layoutResourceId, null);
            return appCompatTextView;
        }
    }
}
