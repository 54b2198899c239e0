/*
 * Maps the shared TextEntry control onto an Android edit text and passes its paste-filter pattern
 * to the native view. Border colour, width and corner radius are drawn on a GradientDrawable
 * background. Each border mapper goes through EnsureBackground, so border settings take effect
 * only when the background is already a GradientDrawable or a background colour is set to create
 * one. The mapper extends the stock entry mappings, so base behaviour stays and four keys are
 * added.
 */
using System;
using Android.Graphics.Drawables;
using AndroidX.AppCompat.Widget;
using AndroidX.CoordinatorLayout.Widget;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;
using Android.OS;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using DalveTra.MeteoStation.Mobile.Droid.Platform;
using DalveTra.MeteoStation.Mobile.UI;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class TextEntryHandler : EntryHandler
    {
        /// <summary>
        /// Colour and width both feed one SetStroke call, so changing either one reapplies both
        /// values.
        /// </summary>
        private static void MapBorderColor(EntryHandler handler, Mobile.UI.TextEntry virtualView)
        {
            MapStroke(handler, virtualView);
        }

        private static void MapBorderRadius(EntryHandler handler, Mobile.UI.TextEntry virtualView)
        {
            // The radius is scaled by display density into pixels; for example, 4 at density 2.625
            // gives 10.5, which rounds away from zero to 11.
            var radius = (int)System.Math.Round(virtualView.BorderRadius * Setup.DisplayDensity, 0, MidpointRounding.AwayFromZero);

            EnsureBackground(handler, virtualView)?.SetCornerRadius(radius);
        }

        private static void MapBorderWidth(EntryHandler handler, Mobile.UI.TextEntry virtualView)
        {
            MapStroke(handler, virtualView);
        }

        private static void MapStroke(EntryHandler handler, Mobile.UI.TextEntry virtualView)
        {
            // The width is passed through without density scaling, unlike the radius.
            EnsureBackground(handler, virtualView)?.SetStroke(virtualView.BorderWidth, virtualView.BorderColor.ToPlatform());
        }

        private static GradientDrawable EnsureBackground(EntryHandler handler, Mobile.UI.TextEntry virtualView)
        {
            // An existing GradientDrawable is reused, so colour, stroke and radius all land on one
            // object. Any other background with no background colour set yields null, and the
            // callers then do nothing.
            var background = handler.PlatformView.Background as GradientDrawable;
            if (background == null && virtualView.BackgroundColor != null)
            {
                background = new GradientDrawable();
                background.SetColor(virtualView.BackgroundColor.ToAndroid());
                handler.PlatformView.Background = background;
            }
            return background;
        }

        private static void MapFilterPasteRegex(EntryHandler handler, Mobile.UI.TextEntry virtualView)
        {
            // The pattern is copied only when the native view is the project's TextEntry type;
            // otherwise the property is ignored.
            if (handler.PlatformView is TextEntry platformView)
            {
                platformView.FilterPasteRegex = virtualView.FilterPasteRegex;
            }
        }

        public static IPropertyMapper<Mobile.UI.TextEntry, EntryHandler> TextEntryMapper = new PropertyMapper<Mobile.UI.TextEntry, EntryHandler>(EntryHandler.Mapper)
        {
            [Mobile.UI.TextEntry.BorderColorProperty.PropertyName] = MapBorderColor,
            [Mobile.UI.TextEntry.BorderRadiusProperty.PropertyName] = MapBorderRadius,
            [Mobile.UI.TextEntry.BorderWidthProperty.PropertyName] = MapBorderWidth,
            [Mobile.UI.TextEntry.FilterPasteRegexProperty.PropertyName] = MapFilterPasteRegex,
        };

        public TextEntry PlatformEntry => PlatformView as TextEntry;

        public TextEntryHandler() : base(TextEntryMapper)
        {
        }

        public TextEntryHandler(IPropertyMapper mapper, CommandMapper commandMapper = null) : base(mapper, commandMapper)
        {
        }

        protected override TextEntry CreatePlatformView()
            => new TextEntry(Context);

        protected override void ConnectHandler(AppCompatEditText platformView)
        {
            base.ConnectHandler(platformView);
            // This runs after base setup and ORs the flag in, so any horizontal gravity already
            // set is kept.
            platformView.Gravity |= Android.Views.GravityFlags.CenterVertical;
        }
    }
}
