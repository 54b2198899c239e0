// Stand-in for Google Play services: Maps (map view, camera, markers, polygons, polylines, listeners, projection), the maps utility IconGenerator, Tasks and the AsAsync bridge.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;

namespace Android.Gms.Maps.Model
{
    public class LatLng : Java.Lang.Object
    {
        /// <summary>
        /// Latitude and longitude are stored as given, whereas the real LatLng clamps latitude to
        /// -90..90 and wraps longitude into -180..180.
        /// </summary>
        public LatLng(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; }
        public double Longitude { get; }
        public override bool Equals(object obj) => obj is LatLng o && o.Latitude == Latitude && o.Longitude == Longitude;
        public override int GetHashCode() => HashCode.Combine(Latitude, Longitude);
        public override string ToString() => $"lat/lng: ({Latitude},{Longitude})";
    }

    public class LatLngBounds : Java.Lang.Object
    {
        /// <summary>
        /// No argument check is made here, whereas the real LatLngBounds throws when the southwest
        /// latitude is above the northeast latitude.
        /// </summary>
        public LatLngBounds(LatLng southwest, LatLng northeast) { Southwest = southwest; Northeast = northeast; }
        public LatLng Southwest { get; }
        public LatLng Northeast { get; }
        /// <summary>
        /// The two longitudes are always averaged. For bounds that cross the 180th meridian, this
        /// gives the centre on the wrong side, which the real LatLngBounds avoids by wrapping.
        /// </summary>
        public LatLng Center => new LatLng((Southwest.Latitude + Northeast.Latitude) / 2, (Southwest.Longitude + Northeast.Longitude) / 2);
        public bool Contains(LatLng point)
            => point.Latitude >= Southwest.Latitude && point.Latitude <= Northeast.Latitude
            && (Southwest.Longitude <= Northeast.Longitude
                ? point.Longitude >= Southwest.Longitude && point.Longitude <= Northeast.Longitude
                : point.Longitude >= Southwest.Longitude || point.Longitude <= Northeast.Longitude);
    }

    public sealed class CameraPosition : Java.Lang.Object
    {
        public CameraPosition(LatLng target, float zoom, float tilt, float bearing) { Target = target; Zoom = zoom; Tilt = tilt; Bearing = bearing; }
        public LatLng Target { get; }
        public float Zoom { get; }
        public float Tilt { get; }
        public float Bearing { get; }
        public static CameraPosition FromLatLngZoom(LatLng target, float zoom) => new CameraPosition(target, zoom, 0, 0);
    }

    public sealed class BitmapDescriptor : Java.Lang.Object
    {
        internal BitmapDescriptor(int resourceId, Android.Graphics.Bitmap bitmap) { ResourceId = resourceId; Bitmap = bitmap; }
        public int ResourceId { get; }
        public Android.Graphics.Bitmap Bitmap { get; }
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromResource(int resourceId) => new BitmapDescriptor(resourceId, null);
        public static BitmapDescriptor FromBitmap(Android.Graphics.Bitmap image) => new BitmapDescriptor(0, image);
    }

    public class MarkerOptions : Java.Lang.Object
    {
        public LatLng Position { get; private set; }
        public string Title { get; private set; }
        public BitmapDescriptor Icon { get; private set; }
        internal string Snippet;
        internal bool IsDraggable;
        internal float AnchorU = 0.5f, AnchorV = 1f, Alpha = 1f;
        public MarkerOptions SetPosition(LatLng position) { Position = position; return this; }
        public MarkerOptions SetTitle(string title) { Title = title; return this; }
        public MarkerOptions SetSnippet(string snippet) { Snippet = snippet; return this; }
        public MarkerOptions SetIcon(BitmapDescriptor icon) { Icon = icon; return this; }
        public MarkerOptions Draggable(bool draggable) { IsDraggable = draggable; return this; }
        public MarkerOptions Anchor(float u, float v) { AnchorU = u; AnchorV = v; return this; }
        public MarkerOptions SetAlpha(float alpha) { Alpha = alpha; return this; }
    }

    /// <summary>A marker on a map: keeps what is set; Remove takes it off its map.</summary>
    public class Marker : Java.Lang.Object
    {
        private readonly Action<Marker> remove;

        internal Marker(string id, MarkerOptions options, Action<Marker> remove)
        {
            Id = id;
            // Only position, title, icon and draggable are copied. The snippet, anchor and alpha
            // set on the options are dropped here, while the real Marker keeps them.
            Position = options.Position; Title = options.Title; Icon = options.Icon; Draggable = options.IsDraggable;
            this.remove = remove;
        }

        public string Id { get; }
        public LatLng Position { get; set; }
        public string Title { get; set; }
        public BitmapDescriptor Icon { get; private set; }
        public bool Draggable { get; set; }
        public bool Visible { get; set; } = true;
        public Java.Lang.Object Tag { get; set; }
        public bool IsInfoWindowShown { get; private set; }
        public void ShowInfoWindow() => IsInfoWindowShown = true;
        public void SetIcon(BitmapDescriptor icon) => Icon = icon;
        public void Remove() => remove(this);
    }

    public class PolygonOptions : Java.Lang.Object
    {
        internal readonly List<LatLng> Points = new List<LatLng>();
        internal readonly List<IList<LatLng>> Holes = new List<IList<LatLng>>();
        internal bool IsClickable;
        internal int FillColor, StrokeColor;
        internal float StrokeWidth;
        public PolygonOptions Add(LatLng point) { Points.Add(point); return this; }
        public PolygonOptions AddHole(Java.Util.ArrayList points) { Holes.Add(points.OfType<LatLng>().ToList()); return this; }
        public PolygonOptions Clickable(bool clickable) { IsClickable = clickable; return this; }
        public PolygonOptions InvokeFillColor(int color) { FillColor = color; return this; }
        public PolygonOptions InvokeStrokeColor(int color) { StrokeColor = color; return this; }
        public PolygonOptions InvokeStrokeWidth(float width) { StrokeWidth = width; return this; }
    }

    public class Polygon : Java.Lang.Object
    {
        private readonly Action<Polygon> remove;

        internal Polygon(string id, PolygonOptions options, Action<Polygon> remove)
        {
            Id = id;
            // Fill colour, stroke colour and stroke width from the options are not carried over,
            // unlike on the real Polygon.
            Points = options.Points.ToList(); Holes = options.Holes.ToList(); Clickable = options.IsClickable;
            this.remove = remove;
        }

        public string Id { get; }
        public IList<LatLng> Points { get; set; }
        public bool Clickable { get; set; }
        public void Remove() => remove(this);

        internal IList<IList<LatLng>> Holes { get; }

        /// <summary>Whether the point lies inside the outline and in none of the holes (even-odd rule).</summary>
        internal bool Contains(LatLng point) => Inside(Points, point) && !Holes.Any(h => Inside(h, point));

        private static bool Inside(IList<LatLng> ring, LatLng p)
        {
            var inside = false;
            for (int i = 0, j = ring.Count - 1; i < ring.Count; j = i++)
            {
                if ((ring[i].Latitude > p.Latitude) != (ring[j].Latitude > p.Latitude)
                    && p.Longitude < (ring[j].Longitude - ring[i].Longitude) * (p.Latitude - ring[i].Latitude) / (ring[j].Latitude - ring[i].Latitude) + ring[i].Longitude)
                    inside = !inside;
            }
            return inside;
        }
    }

    public class PolylineOptions : Java.Lang.Object
    {
        internal readonly List<LatLng> Points = new List<LatLng>();
        internal bool IsClickable;
        internal int Color;
        internal float Width;
        public PolylineOptions Add(LatLng point) { Points.Add(point); return this; }
        public PolylineOptions Clickable(bool clickable) { IsClickable = clickable; return this; }
        public PolylineOptions InvokeColor(int color) { Color = color; return this; }
        public PolylineOptions InvokeWidth(float width) { Width = width; return this; }
    }

    public class Polyline : Java.Lang.Object
    {
        private readonly Action<Polyline> remove;

        internal Polyline(string id, PolylineOptions options, Action<Polyline> remove)
        {
            Id = id;
            // Only the points are kept. Clickable, colour and width from the options are dropped,
            // which the real Polyline keeps.
            Points = options.Points.ToList();
            this.remove = remove;
        }

        public string Id { get; }
        public IList<LatLng> Points { get; set; }
        public void Remove() => remove(this);
    }

    public class VisibleRegion : Java.Lang.Object
    {
        /// <summary>
        /// Only the bounds are held. The real VisibleRegion also gives the four corner points
        /// (nearLeft, nearRight, farLeft, farRight).
        /// </summary>
        public VisibleRegion(LatLngBounds bounds) { LatLngBounds = bounds; }
        public LatLngBounds LatLngBounds { get; }
    }
}

namespace Android.Gms.Maps
{
    using Android.Gms.Maps.Model;

    public interface IOnMapReadyCallback : Android.Runtime.IJavaObject
    {
        void OnMapReady(GoogleMap googleMap);
    }

    public sealed class GoogleMapOptions : Java.Lang.Object
    {
        public CameraPosition Camera { get; private set; }
        public GoogleMapOptions InvokeCamera(CameraPosition camera) { Camera = camera; return this; }
    }

    /// <summary>
    /// Web-Mercator projection of a map view: the camera's target is the view's centre and one
    /// world is 256 * 2^zoom dp wide.
    /// </summary>
    public class Projection : Java.Lang.Object
    {
        private readonly CameraPosition camera;
        private readonly int width;
        private readonly int height;
        private readonly float density;

        /// <summary>
        /// Tilt and bearing from the camera are ignored, so screen points assume a flat, north-up
        /// map. The real projection accounts for both.
        /// </summary>
        internal Projection(CameraPosition camera, int width, int height, float density)
        {
            this.camera = camera;
            this.width = width;
            this.height = height;
            this.density = density;
        }

        private double WorldSize => 256 * Math.Pow(2, camera.Zoom) * density;

        private (double x, double y) World(LatLng p)
        {
            var siny = Math.Min(Math.Max(Math.Sin(p.Latitude * Math.PI / 180), -0.9999), 0.9999);
            return ((0.5 + p.Longitude / 360) * WorldSize, (0.5 - Math.Log((1 + siny) / (1 - siny)) / (4 * Math.PI)) * WorldSize);
        }

        public Android.Graphics.Point ToScreenLocation(LatLng location)
        {
            var c = World(camera.Target);
            var p = World(location);
            return new Android.Graphics.Point((int)Math.Round(p.x - c.x + width / 2.0), (int)Math.Round(p.y - c.y + height / 2.0));
        }

        public LatLng FromScreenLocation(Android.Graphics.Point point)
        {
            var c = World(camera.Target);
            var x = point.X - width / 2.0 + c.x;
            var y = point.Y - height / 2.0 + c.y;
            var lng = (x / WorldSize - 0.5) * 360;
            var n = Math.PI - 2 * Math.PI * y / WorldSize;
            var lat = 180 / Math.PI * Math.Atan(0.5 * (Math.Exp(n) - Math.Exp(-n)));
            return new LatLng(lat, lng);
        }

        public VisibleRegion VisibleRegion
            => new VisibleRegion(new LatLngBounds(FromScreenLocation(new Android.Graphics.Point(0, height)), FromScreenLocation(new Android.Graphics.Point(width, 0))));
    }

    public sealed class CameraUpdate : Java.Lang.Object
    {
        internal CameraUpdate(CameraPosition position) { Position = position; }
        internal CameraPosition Position { get; }
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom) => new CameraUpdate(CameraPosition.FromLatLngZoom(latLng, zoom));
    }

    /// <summary>
    /// The map: keeps its markers, polygons and polylines; camera changes and the touches that
    /// the screen delivers (<see cref="MapView"/>) reach the listeners set on it.
    /// </summary>
    public sealed class GoogleMap : Java.Lang.Object
    {
        public const int MapTypeNormal = 1;
        public const int MapTypeHybrid = 4;

        private readonly MapView view;
        private readonly List<Marker> markers = new List<Marker>();
        private readonly List<Polygon> polygons = new List<Polygon>();
        private readonly List<Polyline> polylines = new List<Polyline>();
        private int nextMarker, nextPolygon, nextPolyline;
        private IInfoWindowAdapter infoWindowAdapter;
        private IOnMapClickListener mapClickListener;
        private IOnCameraIdleListener cameraIdleListener;
        private IOnCameraMoveListener cameraMoveListener;
        private IOnCameraMoveStartedListener cameraMoveStartedListener;
        private IOnCameraMoveCanceledListener cameraMoveCanceledListener;
        private IOnMarkerClickListener markerClickListener;
        private IOnMarkerDragListener markerDragListener;
        private IOnPolygonClickListener polygonClickListener;

        internal GoogleMap(MapView view, CameraPosition camera) { this.view = view; CameraPosition = camera; }

        public CameraPosition CameraPosition { get; internal set; }

        public int MapType { get; set; } = MapTypeNormal;

        public Projection Projection => new Projection(CameraPosition, view.Width, view.Height, DisplayMetrics.Default.Density);

        internal IReadOnlyList<Marker> Markers => markers.ToList();
        internal IReadOnlyList<Polygon> Polygons => polygons.ToList();
        internal IReadOnlyList<Polyline> Polylines => polylines.ToList();

        public void SetInfoWindowAdapter(IInfoWindowAdapter adapter) => infoWindowAdapter = adapter;
        public void SetOnMapClickListener(IOnMapClickListener listener) => mapClickListener = listener;
        public void SetOnCameraIdleListener(IOnCameraIdleListener listener) => cameraIdleListener = listener;
        public void SetOnCameraMoveListener(IOnCameraMoveListener listener) => cameraMoveListener = listener;
        public void SetOnCameraMoveStartedListener(IOnCameraMoveStartedListener listener) => cameraMoveStartedListener = listener;
        public void SetOnCameraMoveCanceledListener(IOnCameraMoveCanceledListener listener) => cameraMoveCanceledListener = listener;
        public void SetOnMarkerClickListener(IOnMarkerClickListener listener) => markerClickListener = listener;
        public void SetOnMarkerDragListener(IOnMarkerDragListener listener) => markerDragListener = listener;
        public void SetOnPolygonClickListener(IOnPolygonClickListener listener) => polygonClickListener = listener;

        public Marker AddMarker(MarkerOptions options)
        {
            var marker = new Marker("m" + nextMarker++, options, m => markers.Remove(m));
            markers.Add(marker);
            return marker;
        }

        public Polygon AddPolygon(PolygonOptions options)
        {
            var polygon = new Polygon("pg" + nextPolygon++, options, p => polygons.Remove(p));
            polygons.Add(polygon);
            return polygon;
        }

        public Polyline AddPolyline(PolylineOptions options)
        {
            var polyline = new Polyline("pl" + nextPolyline++, options, p => polylines.Remove(p));
            polylines.Add(polyline);
            return polyline;
        }

        /// <summary>Jumps to the camera; the move and idle listeners hear of it afterwards, as on a phone.</summary>
        public void MoveCamera(CameraUpdate update) => SetCamera(update.Position, 3);

        /// <summary>The stand-in does not animate: the camera lands at once, then the listeners hear of it.</summary>
        public void AnimateCamera(CameraUpdate update) => SetCamera(update.Position, 3);

        internal void SetCamera(CameraPosition position, int reason)
        {
            CameraPosition = position;
            Microsoft.Maui.Dispatching.UiLoop.Post(() =>
            {
                // Move started, move and idle are each heard once, in that order, on one UI-loop
                // turn. On a device, move is heard repeatedly while the camera travels.
                cameraMoveStartedListener?.OnCameraMoveStarted(reason);
                cameraMoveListener?.OnCameraMove();
                cameraIdleListener?.OnCameraIdle();
            });
        }

        /// <summary>A tap on a marker: its listener may take it; else the map shows its info window and centres on it.</summary>
        internal void TapMarker(Marker marker)
        {
            if (markerClickListener?.OnMarkerClick(marker) == true)
                return;
            marker.ShowInfoWindow();
            SetCamera(new CameraPosition(marker.Position, CameraPosition.Zoom, CameraPosition.Tilt, CameraPosition.Bearing), 1);
        }

        /// <summary>A tap on the map: a clickable polygon there (the topmost) takes it, else the map.</summary>
        internal void Tap(LatLng point)
        {
            var polygon = polygons.LastOrDefault(p => p.Clickable && p.Contains(point));
            if (polygon != null)
                polygonClickListener?.OnPolygonClick(polygon);
            else
                mapClickListener?.OnMapClick(point);
        }

        /// <summary>A long press on a draggable marker, moved to the point and let go.</summary>
        internal bool DragMarker(Marker marker, LatLng to)
        {
            if (!marker.Draggable || !markers.Contains(marker))
                return false;
            markerDragListener?.OnMarkerDragStart(marker);
            marker.Position = to;
            markerDragListener?.OnMarkerDrag(marker);
            // Drag start, one drag and drag end follow back to back with no intermediate
            // positions. A real drag reports OnMarkerDrag many times as the finger moves.
            markerDragListener?.OnMarkerDragEnd(marker);
            return true;
        }

        public interface IInfoWindowAdapter : Android.Runtime.IJavaObject
        {
            View GetInfoContents(Marker marker);
            View GetInfoWindow(Marker marker);
        }

        public interface IOnMapClickListener : Android.Runtime.IJavaObject { void OnMapClick(LatLng point); }
        public interface IOnCameraIdleListener : Android.Runtime.IJavaObject { void OnCameraIdle(); }
        public interface IOnCameraMoveListener : Android.Runtime.IJavaObject { void OnCameraMove(); }
        public interface IOnCameraMoveStartedListener : Android.Runtime.IJavaObject { void OnCameraMoveStarted(int reason); }
        public interface IOnCameraMoveCanceledListener : Android.Runtime.IJavaObject { void OnCameraMoveCanceled(); }
        public interface IOnMarkerClickListener : Android.Runtime.IJavaObject { bool OnMarkerClick(Marker marker); }
        public interface IOnPolygonClickListener : Android.Runtime.IJavaObject { void OnPolygonClick(Polygon polygon); }

        public interface IOnMarkerDragListener : Android.Runtime.IJavaObject
        {
            void OnMarkerDrag(Marker marker);
            void OnMarkerDragEnd(Marker marker);
            void OnMarkerDragStart(Marker marker);
        }
    }

    /// <summary>
    /// A map view: the map is ready at once (no tiles are fetched). The screen that shows it (the
    /// launcher) reads what it shows and delivers taps and drags through the members at the end.
    /// </summary>
    public class MapView : Android.Widget.FrameLayout
    {
        private const string CameraKey = "MapView.camera";
        private readonly GoogleMap map;

        public MapView(Context context) : this(context, new GoogleMapOptions()) { }

        public MapView(Context context, GoogleMapOptions options) : base(context)
        {
            map = new GoogleMap(this, options?.Camera ?? CameraPosition.FromLatLngZoom(new LatLng(0, 0), 2));
        }

        /// <summary>The views that take touches (none here: the stand-in map draws nothing).</summary>
        public IList<View> Touchables => new List<View>();

        public void GetMapAsync(IOnMapReadyCallback callback)
            => Microsoft.Maui.Dispatching.UiLoop.Post(() => callback.OnMapReady(map));

        /// <summary>A saved camera comes back.</summary>
        public void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            if (savedInstanceState?.GetRaw(CameraKey) is CameraPosition camera)
                map.CameraPosition = camera;
        }

        public void OnSaveInstanceState(Android.OS.Bundle outState) => outState.Put(CameraKey, map.CameraPosition);
        /// <summary>
        /// The lifecycle forwarders do nothing here. The real MapView needs them to start, resume
        /// and release its rendering.
        /// </summary>
        public void OnResume() { }
        public void OnDestroy() { }

        // ---- the screen's side: what the map shows, and touches on it ----

        public CameraPosition Camera => map.CameraPosition;
        public IReadOnlyList<Marker> Markers => map.Markers;
        public IReadOnlyList<Polygon> Polygons => map.Polygons;
        public IReadOnlyList<Polyline> Polylines => map.Polylines;

        public void TapMarker(Marker marker) => map.TapMarker(marker);

        public void Tap(LatLng point) => map.Tap(point);

        /// <summary>False when the marker cannot be dragged.</summary>
        public bool DragMarker(Marker marker, LatLng to) => map.DragMarker(marker, to);
    }
}

namespace Android.Views
{
    public class TextureView : View
    {
        public TextureView(Context context) : base(context) { }

        public ISurfaceTextureListener SurfaceTextureListener { get; set; }

        /// <summary>
        /// These events and SurfaceTextureListener are never raised in this stub, so no surface
        /// ever becomes available. On Android, the available callback fires once the view is
        /// attached to a hardware-accelerated window.
        /// </summary>
        public event EventHandler<SurfaceTextureAvailableEventArgs> SurfaceTextureAvailable;
        public event EventHandler<SurfaceTextureDestroyedEventArgs> SurfaceTextureDestroyed;
        public event EventHandler<SurfaceTextureSizeChangedEventArgs> SurfaceTextureSizeChanged;
        public event EventHandler<SurfaceTextureUpdatedEventArgs> SurfaceTextureUpdated;

        public interface ISurfaceTextureListener : Android.Runtime.IJavaObject
        {
            void OnSurfaceTextureAvailable(Android.Graphics.SurfaceTexture surface, int width, int height);
            bool OnSurfaceTextureDestroyed(Android.Graphics.SurfaceTexture surface);
            void OnSurfaceTextureSizeChanged(Android.Graphics.SurfaceTexture surface, int width, int height);
            void OnSurfaceTextureUpdated(Android.Graphics.SurfaceTexture surface);
        }

        public class SurfaceTextureAvailableEventArgs : EventArgs
        {
            public Android.Graphics.SurfaceTexture Surface { get; set; }
            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class SurfaceTextureDestroyedEventArgs : EventArgs
        {
            public Android.Graphics.SurfaceTexture Surface { get; set; }
            public bool Handled { get; set; }
        }

        public class SurfaceTextureSizeChangedEventArgs : EventArgs
        {
            public Android.Graphics.SurfaceTexture Surface { get; set; }
            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class SurfaceTextureUpdatedEventArgs : EventArgs
        {
            public Android.Graphics.SurfaceTexture Surface { get; set; }
        }
    }
}

namespace Android.Graphics
{
    public class SurfaceTexture : Java.Lang.Object { }
}

namespace Android.Gms.Maps.Utils.UI
{
    /// <summary>The maps utility library's marker icon maker: keeps its background and content view.</summary>
    public class IconGenerator : Java.Lang.Object
    {
        public IconGenerator(Context context) { Context = context; }
        public Context Context { get; }
        public Drawable Background { get; private set; }
        public View ContentView { get; private set; }
        public void SetBackground(Drawable background) => Background = background;
        public void SetContentView(View contentView) => ContentView = contentView;
        /// <summary>
        /// The style is ignored here. The real IconGenerator changes its bubble background to the
        /// chosen colour style.
        /// </summary>
        public void SetStyle(int style) { }

        /// <summary>Text icons are drawn to a bitmap the size of the stand-in marker (48 x 48 dp).</summary>
        public Android.Graphics.Bitmap MakeIcon(string text)
        {
            if (ContentView is Android.Widget.TextView textView)
                textView.Text = text;
            var size = (int)(48 * DisplayMetrics.Default.Density);
            // The bitmap is returned blank at a fixed size. The real generator measures and draws
            // the content view onto its background, sized to fit.
            return Android.Graphics.Bitmap.CreateBitmap(size, size, Android.Graphics.Bitmap.Config.Argb8888);
        }

        public Android.Graphics.Bitmap MakeIcon() => MakeIcon(null);
    }
}

namespace Android.Gms.Tasks
{
    public interface IOnCompleteListener : Android.Runtime.IJavaObject { void OnComplete(Task task); }
    public interface IOnSuccessListener : Android.Runtime.IJavaObject { void OnSuccess(Java.Lang.Object result); }
    public interface IOnFailureListener : Android.Runtime.IJavaObject { void OnFailure(Java.Lang.Exception e); }
    public interface IOnCanceledListener : Android.Runtime.IJavaObject { void OnCanceled(); }

    /// <summary>Play services' task, made from a .NET task: listeners run on the UI loop once it ends.</summary>
    public class Task : Java.Lang.Object
    {
        private readonly System.Threading.Tasks.Task<Java.Lang.Object> inner;

        public Task(System.Threading.Tasks.Task<Java.Lang.Object> inner) { this.inner = inner; }

        public static Task FromResult(Java.Lang.Object result) => new Task(System.Threading.Tasks.Task.FromResult(result));

        public bool IsCanceled => inner.IsCanceled;
        public bool IsSuccessful => inner.Status == TaskStatus.RanToCompletion;
        /// <summary>
        /// This blocks until the .NET task ends and wraps a failure in an AggregateException. The
        /// real getResult throws at once if the task is not complete, and throws a
        /// RuntimeExecutionException if it failed.
        /// </summary>
        public Java.Lang.Object Result => inner.Result;
        public Java.Lang.Exception Exception => inner.Exception?.InnerException as Java.Lang.Exception
            ?? (inner.Exception != null ? new Java.Lang.Exception(inner.Exception.InnerException?.Message) : null);

        internal System.Threading.Tasks.Task<Java.Lang.Object> Inner => inner;

        private Task Then(Action action)
        {
            inner.ContinueWith(_ => Microsoft.Maui.Dispatching.UiLoop.Post(action), TaskScheduler.Default);
            return this;
        }

        public Task AddOnCompleteListener(IOnCompleteListener listener) => Then(() => listener.OnComplete(this));
    }
}

namespace Android.Gms.Extensions
{
    public static class TasksExtensions
    {
        public static async System.Threading.Tasks.Task<TResult> AsAsync<TResult>(this Android.Gms.Tasks.Task task) where TResult : Java.Lang.Object
            => (TResult)await task.Inner.ConfigureAwait(false);
    }
}
