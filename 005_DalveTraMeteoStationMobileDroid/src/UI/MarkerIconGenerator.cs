/*
 * Base for map marker icon generators. A subclass constructor calls Init once with a background
 * drawable, a layout and a MarkerStyle. Init builds an IconGenerator from the maps utility
 * library, with the styled text view inflated from that layout as its content. Drawable and
 * Generator hold the result, and Descriptor is not assigned here. Typefaces are loaded from assets
 * once per name and shared through a static cache.
 */
using Android.Content;
using Android.Gms.Maps.Model;
using Android.Gms.Maps.Utils.UI;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Content.Resources;
using Microsoft.Maui.Platform;
using DalveTra.MeteoStation.Mobile.UI.Map;
using System.Collections.Generic;
using ETypeface = DalveTra.MeteoStation.Mobile.Droid.Extensions.ETypeface;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    internal abstract class MarkerIconGenerator
    {
        /// <summary>
        /// Static, so every generator instance shares it; entries are added and never removed.
        /// </summary>
        private static Dictionary<string, Typeface> typefaces = new Dictionary<string, Typeface>();

        private Typeface GetOrCreateTypeface(Context context, string name)
        {
            if (typefaces.ContainsKey(name))
                return typefaces[name];

            var tf = ETypeface.CreateFromAsset(context, name);
            typefaces.Add(name, tf);
            return tf;
        }

        public Drawable Drawable { get; protected set; }

        public BitmapDescriptor Descriptor { get; protected set; }

        public IconGenerator Generator { get; protected set; }

        protected void Init(Context context, int drawableResourceId, int layoutResourceId, MarkerStyle style)
        {
            // InitAppCompat sets Drawable as a side effect, so it must run before the background
            // check further down.
            var textView = InitAppCompat(context, drawableResourceId, layoutResourceId);
            textView.SetTextColor(style.TextColor.ToPlatform());

            // Without a TextSize the layout's own text size stays in effect.
            if (style.TextSize.HasValue)
            { 
                textView.SetTextSize(ComplexUnitType.Sp, style.TextSize.Value);
            }

            if (style.TextShadow)
            {
                textView.SetShadowLayer(5f, 2f, 2f, MarkerStyle.ColorDark.ToPlatform());
            }

            textView.Typeface = GetOrCreateTypeface(context, style.Typeface);

            Generator = new IconGenerator(context);

            if (Drawable != null)
            {
                Generator.SetBackground(Drawable);
            }

            Generator.SetContentView(textView);
        }

        public static BitmapDescriptor GetBitmapDescriptor(Context context, string image)
        {
            // Strips a .png extension so that a file name such as icon.png becomes the drawable
            // resource name icon.
            image = image.Replace(".png", string.Empty);
            return BitmapDescriptorFactory.FromResource(context.Resources.GetIdentifier(image, "drawable", context.PackageName));
        }

        protected TextView InitAppCompat(Context context, int drawableResourceId, int layoutResourceId)
        {
#pragma warning disable CA1422 // Validate platform compatibility
            Drawable = ResourcesCompat.GetDrawable(context.Resources, drawableResourceId, null);
#pragma warning restore CA1422 // Validate platform compatibility
            return (AppCompatTextView)LayoutInflater.From(context).Inflate(layoutResourceId, null);
        }
    }
}
