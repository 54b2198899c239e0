// Stand-in for the phone's screen and touch on a map: the shown page's Android views (the map) get their handlers as a phone's window gives them, are laid out on the screen, are printed (markers, polygons, polylines) and take taps and drags.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Util;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;

namespace Android.Launcher
{
    /// <summary>
    /// Commands: "marker &lt;title or m-number&gt;" taps a marker; "map &lt;lat&gt;,&lt;lon&gt;" taps the map
    /// there; "drag &lt;title or m-number&gt; to &lt;lat&gt;,&lt;lon&gt;" drags a marker.
    /// </summary>
    partial class Screen
    {
        /// <summary>The markers printed last, numbered m1, m2, ... in that order.</summary>
        readonly List<(string Text, (MapView Map, Marker Marker) Value)> mapMarkers = new List<(string, (MapView, Marker))>();
        readonly List<MapView> shownMaps = new List<MapView>();
        readonly Dictionary<Type, bool> androidHandled = new Dictionary<Type, bool>();
        IMauiContext windowContext;

        /// <summary>
        /// As a phone's window does for the page it shows: each view whose registered handler
        /// makes an Android view (here the app's own, such as its map's) gets its handler, and the
        /// view is laid out on the screen. Headless MAUI has no platform views for the others.
        /// </summary>
        void ShowAndroidViews(Page page)
        {
            mapMarkers.Clear();
            shownMaps.Clear();
            if (page != null)
                ConnectAndroidViews(page);
        }

        void ConnectAndroidViews(Element element)
        {
            if (element is VisualElement { IsVisible: false })
                return;
            if (element is View view && view.Handler == null && MakesAndroidView(view))
            {
                windowContext ??= new MauiContext(Microsoft.Maui.Controls.Application.Current.Handler.MauiContext.Services);
                var platformView = (Android.Views.View)view.ToHandler(windowContext).PlatformView;
                var screen = DisplayMetrics.Default;
                platformView.Layout(0, 0, screen.WidthPixels, screen.HeightPixels);
                UiLoop.RunPending();
            }
            if (element is IVisualTreeElement tree)
            {
                foreach (var child in tree.GetVisualChildren().OfType<Element>())
                    ConnectAndroidViews(child);
            }
        }

        bool MakesAndroidView(View view)
        {
            var type = view.GetType();
            if (!androidHandled.TryGetValue(type, out var result))
            {
                var handlerType = Microsoft.Maui.Controls.Application.Current?.Handler?.MauiContext?.Handlers.GetHandlerType(type);
                for (var t = handlerType; t != null && !result; t = t.BaseType)
                {
                    if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(ViewHandler<,>))
                        result = typeof(Android.Views.View).IsAssignableFrom(t.GetGenericArguments()[1]);
                }
                androidHandled[type] = result;
            }
            return result;
        }

        /// <summary>A view with an Android map in its platform view: what the map shows.</summary>
        bool WalkMap(Element element, int depth)
        {
            if (element is not View { Handler.PlatformView: Android.Views.View platformView })
                return false;
            var maps = FindViews<MapView>(platformView).ToList();
            if (maps.Count == 0)
                return false;
            foreach (var map in maps)
            {
                shownMaps.Add(map);
                var camera = map.Camera;
                Line(depth, $"(map {map.Width}x{map.Height}, camera {Coordinates(camera.Target)} zoom {camera.Zoom.ToString("0.#", CultureInfo.InvariantCulture)})");
                foreach (var marker in map.Markers.Where(m => m.Visible))
                {
                    mapMarkers.Add((marker.Title ?? "", (map, marker)));
                    Line(depth + 1, $"{{m{mapMarkers.Count}}} marker{(string.IsNullOrEmpty(marker.Title) ? "" : " \"" + Clean(marker.Title) + "\"")} at {Coordinates(marker.Position)}{(marker.Draggable ? " (draggable)" : "")}");
                }
                foreach (var polygon in map.Polygons)
                {
                    var centre = new LatLng(polygon.Points.Average(p => p.Latitude), polygon.Points.Average(p => p.Longitude));
                    Line(depth + 1, $"polygon of {polygon.Points.Count} corners, centre {Coordinates(centre)}: {string.Join("; ", polygon.Points.Select(Coordinates))}");
                }
                foreach (var polyline in map.Polylines)
                {
                    Line(depth + 1, $"polyline of {polyline.Points.Count} points" + (polyline.Points.Count > 0 ? $", from {Coordinates(polyline.Points[0])} to {Coordinates(polyline.Points[polyline.Points.Count - 1])}" : ""));
                }
            }
            return true;
        }

        static IEnumerable<T> FindViews<T>(Android.Views.View view) where T : Android.Views.View
        {
            if (view is T found)
                yield return found;
            else if (view is Android.Views.ViewGroup group)
            {
                foreach (var child in group.Children.SelectMany(FindViews<T>))
                    yield return child;
            }
        }

        static string Coordinates(LatLng p) => string.Format(CultureInfo.InvariantCulture, "{0:0.#####},{1:0.#####}", p.Latitude, p.Longitude);

        /// <summary>The map's commands; false when the line is none of them.</summary>
        bool HandleMap(string line)
        {
            var words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length < 2)
                return false;
            switch (words[0].ToLowerInvariant())
            {
                case "marker":
                    if (FindMarker(words[1]) is var (map, marker) && map != null)
                        map.TapMarker(marker);
                    return true;
                case "map":
                    if (shownMaps.Count == 0)
                        NotFound<object>("(no map here)");
                    else if (ParseLatLng(words[1]) is LatLng point)
                        shownMaps[0].Tap(point);
                    return true;
                case "drag":
                    int to = words[1].LastIndexOf(" to ", StringComparison.OrdinalIgnoreCase);
                    if (to < 0)
                        return false;
                    var target = ParseLatLng(words[1].Substring(to + 4));
                    if (target != null && FindMarker(words[1].Substring(0, to)) is var (dragMap, dragged) && dragMap != null
                        && !dragMap.DragMarker(dragged, target))
                        Console.WriteLine("(that marker cannot be dragged)");
                    return true;
            }
            return false;
        }

        (MapView, Marker) FindMarker(string key)
        {
            key = key.Trim();
            if (key.Length > 1 && (key[0] == 'm' || key[0] == 'M') && int.TryParse(key.Substring(1), out int n))
                key = n.ToString(CultureInfo.InvariantCulture);
            var found = Find(mapMarkers.Select(m => (m.Text, (object)m.Value)).ToList(), key);
            return found is ValueTuple<MapView, Marker> value ? value : (null, null);
        }

        static LatLng ParseLatLng(string text)
        {
            var parts = text.Split(',');
            if (parts.Length == 2
                && double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var lat)
                && double.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var lon))
                return new LatLng(lat, lon);
            Console.WriteLine($"(\"{text.Trim()}\" is not lat,lon)");
            return null;
        }
    }
}
