/*
 * Hosts a Google map inside an Android MapView, opens at a given camera view and keeps a screen
 * projection current, so that an IMeteoMapViewControl can redraw its own marker or text overlays.
 * The map arrives asynchronously in OnMapReady, which stores it, hooks the map's TextureView and
 * builds the first projection from the size recorded by OnSizeChanged. Each surface update is
 * passed on to the texture's earlier listener, after which the projection is rebuilt and the
 * overlays are refreshed. The internal camera methods report the map's position and zoom to the
 * control as CameraView values.
 */
using System.Linq;

using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Views;

using DalveTra.MeteoStation.Mobile.Droid.Models;
using DalveTra.MeteoStation.Mobile.Droid.Platform;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.UI.Map;
using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    /// <summary>
    /// Uses a MapView that hosts a GoogleMap.
    /// </summary>
    public class MeteoMapViewControl : MapView, IOnMapReadyCallback
    {
        /// <summary>
        /// Stays null until a map and a positive size are both known, and is rebuilt on size and
        /// surface changes.
        /// </summary>
        private IProjection projection;
        private IMeteoMapViewControl mapControl;
        private GoogleMap googleMap;
        private TextureView texture;
        /// <summary>
        /// The listener the TextureView had before the event handlers were attached; each handler
        /// below forwards its callback to it.
        /// </summary>
        private TextureView.ISurfaceTextureListener textureListener;
        /// <summary>
        /// Last size from OnSizeChanged, kept because the map may become ready after the first
        /// layout pass.
        /// </summary>
        private int width;
        private int height;

        public IMeteoMapViewControl MapControl
        {
            get
            {
                return mapControl;
            }
            internal set
            {
                mapControl = value;
            }
        }

        private static GoogleMapOptions GetOptions(CameraView camera)
        {
            // A null camera falls back to the view that fits the default location bounds.
            camera = camera ?? CameraView.FromLocationBounds(LocationBounds.Default());

            var options = new GoogleMapOptions()
                .InvokeCamera(CameraPosition.FromLatLngZoom(new LatLng((double)camera.Center.Latitude, (double)camera.Center.Longitude), (float)camera.Zoom));

            return options;
        }

        public MeteoMapViewControl(Context context, CameraView camera) : base(context, GetOptions(camera))
        {
            // Map is initialized asynchronyously, and wait for updates to the surface
            this.GetMapAsync(this);
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);

            width = w;
            height = h;

            UpdateProjection(w, h);
        }

        private void UpdateProjection(int w, int h)
        {
            // Needs both a non-zero view size and a ready map, so whichever of OnSizeChanged or
            // OnMapReady comes last creates the first projection.
            if (w > 0 && h > 0 && googleMap != null && googleMap.Projection != null)
            {
                projection = new Models.Projection(googleMap.Projection, w, h, Setup.DisplayDensity);
            }
        }

        public void OnMapReady(GoogleMap googleMap)
        {
            // Find updated projection
            this.googleMap = googleMap;
            // Hooked here because the map's views are only searched once the map is ready; the
            // null check inside keeps the subscription to a single time.
            SubscribeToTextureUpdates();
            UpdateProjection(width, height);

            RefreshMap();
        }

        internal void OnCameraPositionChanged()
        {
            // The zoom is converted from float to decimal to fit CameraView; the same happens in
            // OnCameraIdle.
            mapControl.OnCameraMove(new CameraView(new Location(googleMap.CameraPosition.Target.Latitude, googleMap.CameraPosition.Target.Longitude), (decimal)googleMap.CameraPosition.Zoom));
        }

        internal void OnCameraIdle()
        {
            mapControl.OnCameraIdle(new CameraView(new Location(googleMap.CameraPosition.Target.Latitude, googleMap.CameraPosition.Target.Longitude), (decimal)googleMap.CameraPosition.Zoom));
        }

        private void SubscribeToTextureUpdates()
        {
            if (texture == null)
            {
                // Searches the MapView's Touchables for a TextureView. If none is found, no
                // handlers are attached, and overlays are then refreshed only from OnMapReady.
                texture = this.Touchables.FirstOrDefault(x => x is TextureView) as TextureView;

                if (texture != null)
                {
                    // Saved before the events are attached, so the handlers can pass each surface
                    // callback on to it.
                    textureListener = texture.SurfaceTextureListener;

                    texture.SurfaceTextureUpdated += Texture_SurfaceTextureUpdated;
                    texture.SurfaceTextureAvailable += Texture_SurfaceTextureAvailable;
                    texture.SurfaceTextureDestroyed += Texture_SurfaceTextureDestroyed;
                    texture.SurfaceTextureSizeChanged += Texture_SurfaceTextureSizeChanged;
                }
            }
        }

        private void Texture_SurfaceTextureSizeChanged(object sender, TextureView.SurfaceTextureSizeChangedEventArgs e)
        {
            textureListener.OnSurfaceTextureSizeChanged(e.Surface, e.Width, e.Height);
        }

        private void Texture_SurfaceTextureDestroyed(object sender, TextureView.SurfaceTextureDestroyedEventArgs e)
        {
            // The earlier listener's return value decides whether the destroyed surface counts as
            // handled.
            e.Handled = textureListener.OnSurfaceTextureDestroyed(e.Surface);
        }

        private void Texture_SurfaceTextureAvailable(object sender, TextureView.SurfaceTextureAvailableEventArgs e)
        {
            textureListener.OnSurfaceTextureAvailable(e.Surface, e.Width, e.Height);
        }

        private void Texture_SurfaceTextureUpdated(object sender, TextureView.SurfaceTextureUpdatedEventArgs e)
        {
            textureListener.OnSurfaceTextureUpdated(e.Surface);

            // Runs on every surface update, so the projection and overlays follow the map as it
            // renders new frames.
            UpdateProjection(width, height);

            RefreshMap();
        }

        private void RefreshMap()
        {
            // Skips the refresh when the control draws neither custom markers nor custom text.
            if (mapControl.UseCustomMarkerOverlay || mapControl.UseCustomTextOverlay)
            {
                mapControl.Refresh(projection);
            }
        }
    }
}
