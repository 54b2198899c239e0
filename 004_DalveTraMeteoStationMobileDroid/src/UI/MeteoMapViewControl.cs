/*
 * A Google Maps MapView that starts at a given camera and feeds camera changes and a screen
 * projection to an IMeteoMapViewControl. The constructor requests the map asynchronously;
 * OnMapReady keeps the GoogleMap, hooks the map's TextureView and builds the projection. Size
 * changes and every rendered frame rebuild the projection from the stored size and display
 * density, and every frame asks the map control to redraw custom overlays. MapControl must be set
 * before the map is ready, since RefreshMap and the camera methods dereference it.
 */
using System.Linq;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Views;
using AndroidX.Core.Content;
using Android.Graphics.Drawables;
using DalveTra.MeteoStation.Mobile.Droid.Models;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.UI.Map;
using DalveTra.MeteoStation.Web.Models;
using IMapMarker = DalveTra.MeteoStation.Mobile.UI.Map.IMapMarker;
using CameraView = DalveTra.MeteoStation.Web.Models.CameraView;
using Location = DalveTra.MeteoStation.Web.Models.Location;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class MeteoMapViewControl : MapView, IOnMapReadyCallback
    {
        public IMeteoMapViewControl MapControl
        {
            get { return mapControl; }
            internal set { mapControl = value; }
        }

        /// <summary>
        /// Stays null until both a non-zero size and a ready map exist, so Refresh may get null
        /// before then.
        /// </summary>
        private IProjection projection;

        private IMeteoMapViewControl mapControl;

        /// <summary>
        /// Last size from OnSizeChanged, kept so OnMapReady and frame updates can rebuild the
        /// projection without waiting for a layout pass.
        /// </summary>
        private int width = 0;
        private int height = 0;

        private GoogleMap googleMap;

        private Android.Views.TextureView texture = null;
        /// <summary>
        /// The map's own listener, read before the event handlers are attached, because attaching
        /// them installs an event-raising listener; each handler forwards to this one so the map
        /// keeps drawing.
        /// </summary>
        private Android.Views.TextureView.ISurfaceTextureListener textureListener = null;

        private static GoogleMapOptions GetOptions(CameraView camera)
        {
            // A null camera falls back to the default location bounds.
            camera = camera ?? CameraView.FromLocationBounds(LocationBounds.Default());

            return new GoogleMapOptions()
                              .InvokeCamera
                              (
                                  CameraPosition.FromLatLngZoom
                                      (
                                          new LatLng((double) camera.Center.Latitude,
                                                     (double) camera.Center.Longitude),
                                          (float) camera.Zoom
                                      )
                              );
        }

        public MeteoMapViewControl(Context context, CameraView camera)
            : base(context, GetOptions(camera))
        {
            // The map is delivered later to OnMapReady.
            GetMapAsync(this);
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
            // With no size yet or no map, the previous projection is kept.
            if (w > 0 && h > 0 && googleMap != null && googleMap.Projection != null)
            {
                projection = new Models.Projection(googleMap.Projection, w, h,
                                                                      Platform.Setup.DisplayDensity);
            }
        }

        public void OnMapReady(GoogleMap googleMap)
        {
            this.googleMap = googleMap;
            

            SubscribeToTextureUpdates();
            UpdateProjection(width, height);
            RefreshMap();
        }

        internal void OnCameraPositionChanged()
        {
            // Turns the camera's target and float zoom into a CameraView with a decimal zoom.
            mapControl.OnCameraMove(new Web.Models.CameraView(new Location(googleMap.CameraPosition.Target.Latitude, googleMap.CameraPosition.Target.Longitude), (decimal) googleMap.CameraPosition.Zoom));
        }

        internal void OnCameraIdle()
        {
            mapControl.OnCameraIdle(new Web.Models.CameraView(new Location(googleMap.CameraPosition.Target.Latitude, googleMap.CameraPosition.Target.Longitude), (decimal) googleMap.CameraPosition.Zoom));
        }

        void SubscribeToTextureUpdates()
        {
            if (texture == null)
            {

                // Takes the first TextureView among the touchable views; if none is found nothing
                // is hooked and texture stays null.
                texture = this.Touchables.FirstOrDefault(x => x is TextureView) as TextureView;

                if (texture != null)
                {
                    textureListener = texture.SurfaceTextureListener;
                    texture.SurfaceTextureUpdated +=
                        Texture_SurfaceTextureUpdated;
                    texture.SurfaceTextureAvailable +=
                        Texture_SurfaceTextureAvailable;
                    texture.SurfaceTextureDestroyed +=
                        Texture_SurfaceTextureDestroyed;
                    texture.SurfaceTextureSizeChanged +=
                        Texture_SurfaceTextureSizeChanged;
                }
            }
        }

        private void Texture_SurfaceTextureSizeChanged(object sender, Android.Views.TextureView.SurfaceTextureSizeChangedEventArgs e)
        {
            textureListener.OnSurfaceTextureSizeChanged(e.Surface, e.Width, e.Height);
        }

        private void Texture_SurfaceTextureDestroyed(object sender, Android.Views.TextureView.SurfaceTextureDestroyedEventArgs e)
        {
            // Handled carries the original listener's answer on whether the surface may be
            // released.
            e.Handled = textureListener.OnSurfaceTextureDestroyed(e.Surface);
        }

        private void Texture_SurfaceTextureAvailable(object sender, Android.Views.TextureView.SurfaceTextureAvailableEventArgs e)
        {
            textureListener.OnSurfaceTextureAvailable(e.Surface, e.Width, e.Height);
        }

        private void Texture_SurfaceTextureUpdated(object sender, Android.Views.TextureView.SurfaceTextureUpdatedEventArgs e)
        {
            textureListener.OnSurfaceTextureUpdated(e.Surface);

            // Every rendered frame rebuilds the projection and refreshes overlays, keeping them
            // aligned as the map moves.
            UpdateProjection(width, height);
            RefreshMap();
        }

        private void RefreshMap()
        {
            // Skipped unless either custom overlay is in use.
            if (mapControl.UseCustomMarkerOverlay ||
                mapControl.UseCustomTextOverlay)
            {
                mapControl.Refresh(projection);
            }
        }
        
    }
}
