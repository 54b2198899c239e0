/*
 * Editor handler for the shared TextEditor that draws the background, border and corner radius
 * through one GradientDrawable. The custom mapper extends the stock editor mapper and routes the
 * four border and background properties to static map methods. Each of these goes through
 * EnsureBackground, which reuses the view's background if it is already a GradientDrawable.
 * Otherwise it creates one only when the editor has a background color, so with no color and no
 * existing GradientDrawable the border properties have nothing to apply to.
 */
using Android.Graphics.Drawables;
using AndroidX.AppCompat.Widget;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;
using DalveTra.MeteoStation.Mobile.Droid.Platform;
using DalveTra.MeteoStation.Mobile.Droid.UI;
using System;
using CrossColor = Microsoft.Maui.Graphics.Color;
using Math = System.Math;


namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class TextEditorHandler : EditorHandler
    {
        private static GradientDrawable EnsureBackground(EditorHandler handler, Mobile.UI.TextEditor virtualView)
        {
            var background = handler.PlatformView.Background as GradientDrawable;
            if (background == null && virtualView.BackgroundColor != null)
            {
                background = new GradientDrawable();
                background.SetColor(virtualView.BackgroundColor.ToAndroid());
                handler.PlatformView.Background = background;
            }
            return background;
        }

        private static void MapBackgroundColor(EditorHandler handler, Mobile.UI.TextEditor virtualView)
        {
            EnsureBackground(handler, virtualView);
        }

        private static void MapBorderColor(EditorHandler handler, Mobile.UI.TextEditor virtualView)
        {
            MapStroke(handler, virtualView);
        }

        private static void MapBorderRadius(EditorHandler handler, Mobile.UI.TextEditor virtualView)
        {
            // Converts the radius to pixels with midpoint values rounded away from zero. For
            // example, 5 at density 2.75 is 13.75, which rounds to 14.
            var radius = (int)Math.Round(virtualView.BorderRadius * Setup.DisplayDensity, 0, MidpointRounding.AwayFromZero);
            EnsureBackground(handler, virtualView)?.SetCornerRadius(radius);
        }

        private static void MapBorderWidth(EditorHandler handler, Mobile.UI.TextEditor virtualView)
        {
            MapStroke(handler, virtualView);
        }

        private static void MapStroke(EditorHandler handler, Mobile.UI.TextEditor virtualView)
        {
            // Border width and color are always set together, so a change to either one reapplies
            // both.
            EnsureBackground(handler, virtualView)?.SetStroke(virtualView.BorderWidth, virtualView.BorderColor.ToPlatform());
        }

        public TextEditorHandler() : base(TextEditorMapper)
        {
        }

        public TextEditorHandler(IPropertyMapper mapper, CommandMapper commandMapper = null) : base(mapper, commandMapper)
        {
        }

        protected override void ConnectHandler(AppCompatEditText platformView)
        {
            base.ConnectHandler(platformView);
            // Replaces whatever gravity the base set, so multi-line text starts at the top of the
            // editor.
            platformView.Gravity = Android.Views.GravityFlags.Top;
        }


        /// <summary>
        /// Entries here add to or override the base EditorHandler.Mapper, so every other editor
        /// property keeps its stock mapping.
        /// </summary>
        public static IPropertyMapper<Mobile.UI.TextEditor, EditorHandler> TextEditorMapper = new PropertyMapper<Mobile.UI.TextEditor, EditorHandler>(EditorHandler.Mapper)
        {
            [Mobile.UI.TextEditor.BorderColorProperty.PropertyName] = MapBorderColor,
            [Mobile.UI.TextEditor.BorderRadiusProperty.PropertyName] = MapBorderRadius,
            [Mobile.UI.TextEditor.BorderWidthProperty.PropertyName] = MapBorderWidth,
            [Mobile.UI.TextEditor.BackgroundColorProperty.PropertyName] = MapBackgroundColor
        };
    }
}
