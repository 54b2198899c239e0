/*
 * Android view that renders a shared SkiaView through SkiaSharp and forwards touches to it.
 * OnSizeChanged sets info. OnDraw recreates an ARGB bitmap of that size when the size changes,
 * wraps the bitmap's locked pixels in an SKSurface for the shared view to draw on, then copies the
 * bitmap to the canvas. A refresh request from the shared view invalidates this view. Dispose
 * unsubscribes and frees the bitmap.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using DalveTra.MeteoStation.Mobile.Events;
using SkiaSharp;
using System;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class SkiaView : View
    {
        public SkiaView(Context context) : base(context)
        {
        }
        /// <summary>
        /// Subscribes to the shared view so that each refresh request triggers a redraw through
        /// Invalidate.
        /// </summary>
        public SkiaView(Context context, DalveTra.MeteoStation.Mobile.UI.SkiaView skiaView) : this(context)
        {
            this.skiaView = skiaView;
            this.skiaView.RefreshRequested += SkiaView_RefreshRequested;
        }

        private void SkiaView_RefreshRequested(object sender, EventArgs e)
        {
            Invalidate();
        }

        private bool ignorePixelScaling;
        private Bitmap bitmap;
        private SKImageInfo info;
        private DalveTra.MeteoStation.Mobile.UI.SkiaView skiaView;

        private string tag = "SkiaView";

        public override bool OnTouchEvent(MotionEvent e)
        {
            // Only the first pointer, at index 0, is reported, even for secondary pointer down and
            // up events.
            var index = 0;

            switch (e.ActionMasked)
            {
                case MotionEventActions.Down:
                case MotionEventActions.Pointer1Down:
                case MotionEventActions.Move:
                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                case MotionEventActions.Pointer1Up:

                    // we don't use the parent canvas view, so don't pass along the event
                    Parent.RequestDisallowInterceptTouchEvent(true);
                    // ActionMasked is an enum value, not a flag set, so it is compared directly.
                    var isPressed = e.ActionMasked == MotionEventActions.Down || e.ActionMasked == MotionEventActions.Pointer1Down;
                    var isReleased = e.ActionMasked == MotionEventActions.Up || e.ActionMasked == MotionEventActions.Pointer1Up;
                    // Every handled action, including release and cancel, counts as in contact; a
                    // cancel is neither pressed nor released.
                    var isInContact = true;
                    var isMoved = e.ActionMasked == MotionEventActions.Move;
                    var x = 0f;
                    var y = 0f;
                    x = e.GetX(index);
                    y = e.GetY(index);

                    // scale the touch from native points to skia points if required
                    if (!ignorePixelScaling)
                    {
                        // Dividing by the display density maps, for example, x 300 on a
                        // density-3.0 screen to 100.
                        var density = Resources.DisplayMetrics.Density;
                        x /= density;
                        y /= density;
                    }

                    var pointerArgs = new PointerEventArgs(x, y, isPressed, isInContact, isReleased)
                    {
                        IsMoved = isMoved
                    };
                    skiaView.OnPointer(pointerArgs);
                    return true;
            }

            return base.OnTouchEvent(e);
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);

            // Until the first size change, info has zero size, so nothing is drawn.
            if (info.Width <= 0 || info.Height <= 0)
            {
                return;
            }

            try
            {
                // create or update the bitmap
                if (bitmap == null || bitmap.Width != info.Width || bitmap.Height != info.Height)
                {
                    FreeBitmap();
                    // create the bitmap
                    bitmap = Bitmap.CreateBitmap(info.Width, info.Height, Bitmap.Config.Argb8888);
                }

                // draw using skia
                using (var surface = SKSurface.Create(info, bitmap.LockPixels(), info.RowBytes))
                {
                    skiaView.Draw(surface, info);
                    // Flush pushes pending Skia work into the pixels before the surface is
                    // disposed and the bitmap is unlocked.
                    surface.Canvas.Flush();
                }
            }
            finally
            {
                bitmap.UnlockPixels();
            }

            // draw the bitmap
            if (ignorePixelScaling)
            {
                // scale it from skia points to native points
                canvas.DrawBitmap(bitmap,
                    new Rect(info.Rect.Left, info.Rect.Top, info.Rect.Right, info.Rect.Bottom),
                    new RectF(0, 0, Width, Height), null);
            }
            else
            {
                // only draw it, no need to scale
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
            // Rgba8888 with premultiplied alpha matches the byte layout of the Argb8888 bitmap
            // that OnDraw creates.
            info = new SKImageInfo(0, 0, SKColorType.Rgba8888, SKAlphaType.Premul);

            if (ignorePixelScaling)
            {
                // scale sizes from native pixels to SkiaSharp size points
                var density = this.Resources.DisplayMetrics.Density;
                // The cast truncates, so a 1081-pixel width at density 3.0 gives 360.
                info.Width = (int)(w / density);
                info.Height = (int)(h / density);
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
                    // Recycle releases the native pixel memory before the managed wrapper is
                    // disposed. An already disposed wrapper is ignored.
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
            skiaView.RefreshRequested -= SkiaView_RefreshRequested;
            FreeBitmap();
            base.Dispose(disposing);
        }
    }
}
