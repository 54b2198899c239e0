/*
 * Adapts the shared TimeEntry control to Android's time picker view. Its border colour, width and
 * corner radius are drawn on a GradientDrawable background, and shared code can open the picker by
 * command. The border mappers share EnsureBackground, which creates the drawable only when a
 * background colour is set. With neither a GradientDrawable nor a colour, border settings are
 * dropped. The default constructor pairs the extended property mapper with a command mapper that
 * holds the picker request.
 */
using Android.Graphics.Drawables;
using Android.Widget;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;
using DalveTra.MeteoStation.Mobile.Droid.Platform;
using DalveTra.MeteoStation.Mobile.UI;
using System;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class TimeEntryHandler : TimePickerHandler
    {
        private static void MapBorderColor(TimePickerHandler handler, TimeEntry virtualView)
        {
            MapStroke(handler, virtualView);
        }

        private static void MapBorderRadius(TimePickerHandler handler, TimeEntry virtualView)
        {
            // This uses the same pixel conversion as the text entry: the radius times display
            // density, rounded half away from zero.
            var radius = (int)System.Math.Round(virtualView.BorderRadius * Setup.DisplayDensity, 0, MidpointRounding.AwayFromZero);

            EnsureBackground(handler, virtualView)?.SetCornerRadius(radius);
        }

        private static void MapBorderWidth(TimePickerHandler handler, TimeEntry virtualView)
        {
            MapStroke(handler, virtualView);
        }

        private static void MapStroke(TimePickerHandler handler, TimeEntry virtualView)
        {
            EnsureBackground(handler, virtualView)?.SetStroke(virtualView.BorderWidth, virtualView.BorderColor.ToPlatform());
        }

        private static GradientDrawable EnsureBackground(TimePickerHandler handler, TimeEntry virtualView)
        {
            // An existing GradientDrawable is reused, so stroke and radius set by separate mappers
            // land on the same object.
            var background = handler.PlatformView.Background as GradientDrawable;
            if (background == null && virtualView.BackgroundColor != null)
            {
                background = new GradientDrawable();
                background.SetColor(virtualView.BackgroundColor.ToAndroid());
                handler.PlatformView.Background = background;
            }
            return background;
        }

        public static IPropertyMapper<TimeEntry, TimeEntryHandler> TimeEntryPropertyMapper = new PropertyMapper<TimeEntry, TimeEntryHandler>(Microsoft.Maui.Handlers.TimePickerHandler.Mapper)
        {
            [TimeEntry.BorderColorProperty.PropertyName] = MapBorderColor,
            [TimeEntry.BorderRadiusProperty.PropertyName] = MapBorderRadius,
            [TimeEntry.BorderWidthProperty.PropertyName] = MapBorderWidth,
        };

        /// <summary>
        /// This is built on ViewCommandMapper, so the PickerRequested key is looked up alongside
        /// the generic view commands.
        /// </summary>
        public static CommandMapper<TimeEntry, TimeEntryHandler> TimeEntryCommandMapper = new CommandMapper<TimeEntry, TimeEntryHandler>(ViewCommandMapper)
        {
            ["PickerRequested"] = MapPickerRequested
        };

        public static void MapPickerRequested(TimePickerHandler handler, TimeEntry virtualView, object args)
        {
            // Either the native view or its ShowPicker action may be null, and then the request
            // does nothing.
            handler.PlatformView?.ShowPicker?.Invoke();
        }

        public TimeEntryHandler() : base(TimeEntryPropertyMapper, TimeEntryCommandMapper)
        {
        }

        public TimeEntryHandler(IPropertyMapper mapper, CommandMapper commandMapper = null) : base(mapper, commandMapper)
        {
        }

        protected override void ConnectHandler(MauiTimePicker platformView)
        {
            base.ConnectHandler(platformView);

            // The flag is added with OR after base connection, so existing gravity flags survive.
            platformView.Gravity |= Android.Views.GravityFlags.CenterVertical;
        }
    }
}
