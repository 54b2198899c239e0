/*
 * Bridges a Forms SkiaView to an Android view that renders through SkiaSharp into a cached bitmap.
 * The renderer builds one native view per element. That view invalidates itself on the element's
 * RefreshRequested and passes touches to OnPointer in device-independent units. In OnDraw it wraps
 * the bitmap's pixels in an SKSurface for the element's Draw, sizing the bitmap from the image
 * size that OnSizeChanged sets.
 */
using System;

using DalveTra.MeteoStation.Mobile.UI;

using SkiaSharp;
using SkiaSharp.Views.Android;
using Xamarin.Forms.Platform.Android;

using AView = Android.Views.View;

[assembly: Xamarin.Forms.ExportRenderer(typeof(SkiaView), typeof(DalveTra.MeteoStation.Mobile.Droid.UI.SkiaViewRenderer))]

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
	public class SkiaView : AView
	{
        /// <summary>
        /// When true, the Skia image uses device-independent units and is stretched to fill the
        /// view. When false, it matches the view's pixels one to one.
        /// </summary>
        private bool ignorePixelScaling;

        private Android.Graphics.Bitmap bitmap;

        /// <summary>
        /// Stays zero-sized until OnSizeChanged runs, and OnDraw returns early while either side is
        /// zero.
        /// </summary>
        private SKImageInfo info;

        DalveTra.MeteoStation.Mobile.UI.SkiaView skiaView;

        string tag = "SkiaView";

        public SkiaView(Android.Content.Context context) : base(context)
		{ }

		public SkiaView(Android.Content.Context context, DalveTra.MeteoStation.Mobile.UI.SkiaView skiaView) : this(context)
		{
			this.skiaView = skiaView;
			this.skiaView.RefreshRequested += SkiaView_RefreshRequested;
		}

		private void SkiaView_RefreshRequested(object sender, EventArgs e)
		{
			Invalidate();
		}

		public override bool OnTouchEvent(Android.Views.MotionEvent e)
		{
			int index = 0;

            switch (e.ActionMasked)
			{
                case Android.Views.MotionEventActions.Down:
                case Android.Views.MotionEventActions.Move:
                case Android.Views.MotionEventActions.Up:
                case Android.Views.MotionEventActions.Cancel:
                case Android.Views.MotionEventActions.PointerDown:
                case Android.Views.MotionEventActions.PointerUp:
                    {
                        // Keeps parent views such as scroll containers from intercepting the rest
                        // of the gesture.
                        Parent.RequestDisallowInterceptTouchEvent(true);

                        // Contact and release compare the action value for equality, since
                        // actions are values rather than a flag set.
                        bool isInContact = e.ActionMasked == Android.Views.MotionEventActions.Down || e.ActionMasked == Android.Views.MotionEventActions.PointerDown;
                        bool isReleased = e.ActionMasked == Android.Views.MotionEventActions.Up || e.ActionMasked == Android.Views.MotionEventActions.PointerUp;
                        bool isPressed = true;
                        bool isMoved = e.ActionMasked == Android.Views.MotionEventActions.Move;

                        float x = 0;
                        float y = 0;
                        x = e.GetX(index);
                        y = e.GetY(index);

                        if (!ignorePixelScaling)
                        {
                            // Converts pixels to device-independent units, e.g. x = 300 at density
                            // 2.0 becomes 150.
                            float scale = Resources.DisplayMetrics.Density;
                            x /= scale;
                            y /= scale;
                        }

                        skiaView.OnPointer(new Events.PointerEventArgs(x, y, isInContact, isPressed, isReleased) { IsMoved = isMoved });
                        // Consuming the event keeps the rest of the gesture coming to this view.
                        // All other actions go to the base view.
                        return true;
                    }
            }

            return base.OnTouchEvent(e);
        }

		protected override void OnDraw(Android.Graphics.Canvas canvas)
		{
			base.OnDraw(canvas);

			if (info.Width <= 0 || info.Height <= 0)
				return;

			try
			{
				// The bitmap is recreated only when it is missing or the size has changed, e.g.
				// after rotation. Otherwise the same buffer is redrawn.
				if (bitmap == null || bitmap.Width != info.Width || bitmap.Height != info.Height)
				{
					FreeBitmap();
                    bitmap = Android.Graphics.Bitmap.CreateBitmap(info.Width, info.Height, Android.Graphics.Bitmap.Config.Argb8888);
				}

				// The surface writes directly into the locked bitmap memory, so the pixels stay
				// locked until the surface is flushed and disposed. The finally block unlocks them
				// even if Draw throws.
				using (var surface = SKSurface.Create(info, bitmap.LockPixels(), info.RowBytes))
				{
                    skiaView.Draw(surface, info);
                    surface.Canvas.Flush();
                }
			}
			finally
			{
				bitmap.UnlockPixels();
			}

			if (ignorePixelScaling)
			{
				// The smaller density-independent bitmap is stretched over the whole view.
				canvas.DrawBitmap(bitmap, new Android.Graphics.Rect(info.Rect.Left, info.Rect.Top, info.Rect.Right, info.Rect.Bottom), new Android.Graphics.RectF(0, 0, Width, Height), null);
			}
			else
			{
				canvas.DrawBitmap(bitmap, 0, 0, null);
			}
		}

		protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
		{
			base.OnSizeChanged(w, h, oldw, oldh);

			UpdateCanvasSize(w, h);
		}

		private void UpdateCanvasSize(int w, int h)
		{
            // Rgba8888 with premultiplied alpha is chosen to match the memory layout of the
            // Argb8888 bitmap that OnDraw creates.
            info = new SKImageInfo(0, 0, SKColorType.Rgba8888, SKAlphaType.Premul);
			if (ignorePixelScaling)
			{
				var scale = Resources.DisplayMetrics.Density;

                info.Width = (int)(w / scale);
                info.Height = (int)(h / scale);
			}
			else
			{
                info.Width = w;
                info.Height = h;
			}
		}

		private void FreeBitmap()
		{
			if (bitmap != null)
			{
				try
				{
					// Recycle releases the native pixels. An ObjectDisposedException from an
					// already disposed peer is ignored.
					bitmap.Recycle();
					bitmap.Dispose();
				}
				catch (ObjectDisposedException)
				{
				}

				bitmap = null;
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Unsubscribing stops the element from keeping this view alive or invalidating it
			// after disposal.
			skiaView.RefreshRequested -= SkiaView_RefreshRequested;

			FreeBitmap();

			base.Dispose(disposing);
		}
	}

	public class SkiaViewRenderer : ViewRenderer<DalveTra.MeteoStation.Mobile.UI.SkiaView, SkiaView>
	{
        SkiaView control;

        bool disposedValue;

        public SkiaViewRenderer(Android.Content.Context context) : base(context)
		{
            
		}

		protected override void OnElementChanged(ElementChangedEventArgs<DalveTra.MeteoStation.Mobile.UI.SkiaView> e)
		{
			base.OnElementChanged(e);

			// A native control is created for each new element; the one built for the previous
			// element is disposed once replaced.
			if (e.NewElement != null)
			{
				var oldControl = control;
				control = new SkiaView(Context, Element);
				SetNativeControl(control);
				// Disposal comes after SetNativeControl, so the new view is installed before the
				// old one unhooks its event and frees its bitmap.
				oldControl?.Dispose();
			}
		}

        /// <summary>
        /// The flag limits control disposal to the first call. ObjectDisposedException from the
        /// base is swallowed so that a repeated dispose does not throw.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    control?.Dispose();
                }

                disposedValue = true;
            }
            try
            {
                base.Dispose(disposing);
            }
            catch (ObjectDisposedException)
            {
            }
        }
    }
}
