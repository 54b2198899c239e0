// Stand-in for Google Play services: Maps (map view, camera, markers, projection), the maps utility IconGenerator, Tasks and the AsAsync bridge.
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
        public LatLng(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; }
        public double Longitude { get; }
        public override bool Equals(object obj) => obj is LatLng o && o.Latitude == Latitude && o.Longitude == Longitude;
        public override int GetHashCode() => HashCode.Combine(Latitude, Longitude);
        public override string ToString() => $"lat/lng: ({Latitude},{Longitude})";
    }

    public class LatLngBounds : Java.Lang.Object
    {
        public LatLngBounds(LatLng southwest, LatLng northeast) { Southwest = southwest; Northeast = northeast; }
        public LatLng Southwest { get; }
        public LatLng Northeast { get; }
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
    }

    public class MarkerOptions : Java.Lang.Object
    {
        public LatLng Position { get; private set; }
        public string Title { get; private set; }
        public BitmapDescriptor Icon { get; private set; }
        public MarkerOptions SetIcon(BitmapDescriptor icon) { Icon = icon; return this; }
    }

    public class Marker : Java.Lang.Object
    {
        public Marker(MarkerOptions options) { Position = options.Position; Title = options.Title; Icon = options.Icon; }
        public LatLng Position { get; set; }
        public string Title { get; set; }
        public BitmapDescriptor Icon { get; private set; }
        public bool Visible { get; set; } = true;
        public Java.Lang.Object Tag { get; set; }
        public bool IsInfoWindowShown { get; private set; }
        public void ShowInfoWindow() => IsInfoWindowShown = true;
        public void SetIcon(BitmapDescriptor icon) => Icon = icon;
        public void Remove() => Visible = false;
    }

    public class VisibleRegion : Java.Lang.Object
    {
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

    public sealed class GoogleMap : Java.Lang.Object
    {
        private readonly MapView view;
        private readonly List<Marker> markers = new List<Marker>();

        internal GoogleMap(MapView view, CameraPosition camera) { this.view = view; CameraPosition = camera; }

        public CameraPosition CameraPosition { get; private set; }

        public Projection Projection => new Projection(CameraPosition, view.Width, view.Height, DisplayMetrics.Default.Density);

        public void Clear() => markers.Clear();

        public interface IInfoWindowAdapter : Android.Runtime.IJavaObject
        {
            View GetInfoContents(Marker marker);
            View GetInfoWindow(Marker marker);
        }
    }

    /// <summary>A map view: the map is ready at once (no tiles are fetched).</summary>
    public class MapView : Android.Widget.FrameLayout
    {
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

        public void OnCreate(Android.OS.Bundle savedInstanceState) { }
        public void OnResume() { }
        public void OnDestroy() { }
    }
}

namespace Android.Views
{
    public class TextureView : View
    {
        public TextureView(Context context) : base(context) { }

        public ISurfaceTextureListener SurfaceTextureListener { get; set; }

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
        public void SetStyle(int style) { }

        /// <summary>Text icons are drawn to a bitmap the size of the stand-in marker (48 x 48 dp).</summary>
        public Android.Graphics.Bitmap MakeIcon(string text)
        {
            if (ContentView is Android.Widget.TextView textView)
                textView.Text = text;
            var size = (int)(48 * DisplayMetrics.Default.Density);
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
