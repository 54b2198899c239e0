/*
 * Hosts Skia drawing for a Forms SkiaView element inside an Android view. The native view
 * subscribes to the element's RefreshRequested event to invalidate itself. It renders by wrapping
 * an Android bitmap's pixels in an SKSurface that the element draws into, and it forwards touches
 * to the element as PointerEventArgs. OnSizeChanged must set the image size before OnDraw can draw
 * anything. The renderer below creates one native view per element and replaces it when the
 * element changes.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Views;
using DalveTra.MeteoStation.Mobile.Events;
using SkiaSharp;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
	public class SkiaView : Android.Views.View
	{
		/// <summary>
		/// Never set to true in this class, so the bitmap is sized in raw pixels while touch points
		/// are divided by density.
		/// </summary>
		bool ignorePixelScaling = false;


		Bitmap bitmap;
		/// <summary>
		/// Target bitmap size, set by UpdateCanvasSize; width and height stay zero until the first
		/// size change.
		/// </summary>
		SKImageInfo info;
		Mobile.UI.SkiaView skiaView;
		private string tag = "SkiaView";

		public SkiaView(Context context) : base(context)
		{
		}

		public SkiaView(Context context, Mobile.UI.SkiaView skiaView) : this(context)
		{
			this.skiaView = skiaView;
			skiaView.RefreshRequested += SkiaView_RefreshRequested;
		}

		private void SkiaView_RefreshRequested(object sender, EventArgs e)
		{
			Invalidate();
		}

		public override bool OnTouchEvent(MotionEvent e)
		{
			// Only the first pointer is read, even when PointerDown or PointerUp come from another
			// finger.
			var pointerIndex = 0;

			switch (e.ActionMasked)
			{
				case MotionEventActions.Down:
				case MotionEventActions.Up:
				case MotionEventActions.Move:
				case MotionEventActions.Cancel:
				case MotionEventActions.PointerDown:
				case MotionEventActions.PointerUp:
					{
						// Stops parent views from intercepting the rest of the gesture once it
						// starts here.
						Parent.RequestDisallowInterceptTouchEvent(true);
						// ActionMasked values are plain numbers, not flags, so they are compared
						// directly.
						bool isPressed = e.ActionMasked == MotionEventActions.Down || e.ActionMasked == MotionEventActions.PointerDown;
						bool isUp = e.ActionMasked == MotionEventActions.Up || e.ActionMasked == MotionEventActions.PointerUp;
						// Passed as true for every action, including Down.
						bool isReleased = true;
						bool isMoved = e.ActionMasked == MotionEventActions.Move;
						float x = 0;
						float y = 0;

						x = e.GetX(pointerIndex);
						y = e.GetY(pointerIndex);
						if (!ignorePixelScaling)
						{
							var density = Resources.DisplayMetrics.Density;
							// Converts pixels to density units, e.g. x = 300 at density 2 gives
							// 150.
							x /= density;
							y /= density;
						}

						skiaView.OnPointer(new PointerEventArgs(x, y, pressed: isPressed, released: isReleased, up: isUp) { IsMoved = isMoved });

						// Returning true consumes the event, so the rest of the gesture keeps
						// arriving at this view.
						return true;
					}
			}

			// Any other action, such as hover, goes to the base view.
			return base.OnTouchEvent(e);

		}

		protected override void OnDraw(Canvas canvas)
		{
			base.OnDraw(canvas);

			// Skips drawing until OnSizeChanged has given info a nonzero size.
			if (info.Width <= 0 || info.Height <= 0)
				return;

			// create or update the bitmap
			try
			{
				// The bitmap is kept between frames and rebuilt only when the target size differs,
				// freeing the old one first.
				if (bitmap == null || bitmap.Width != info.Width || bitmap.Height != info.Height)
				{
					FreeBitmap();

					bitmap = Bitmap.CreateBitmap(info.Width, info.Height, Bitmap.Config.Argb8888);
				}

				// create a surface around the bitmap
				using (var surface = SKSurface.Create(info, bitmap.LockPixels(), info.RowBytes))
				{
					// The element draws directly into the locked bitmap memory, using the row
					// stride from info.
					skiaView.Draw(surface, info);

					// update the control
					surface.Canvas.Flush();
				}
			}
			finally
			{
				// The finally block unlocks the pixels even when drawing throws.
				bitmap.UnlockPixels();
				
			}


			if (ignorePixelScaling)
			{
				// Stretches the bitmap, sized in density units, over the view's full pixel size,
				// e.g. 200×100 drawn into 400×200 at density 2.
				canvas.DrawBitmap(bitmap, new Rect(info.Rect.Left, info.Rect.Top, info.Rect.Right, info.Rect.Bottom), new RectF(0, 0, Width, Height), null);

			}
			else
			{
				// Here the bitmap already matches the view's pixel size, so it is drawn one to one
				// at the top left.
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
			// Starts from a zero size; width and height are filled in below.
			info = new SKImageInfo(0, 0, SKColorType.Rgba8888, SKAlphaType.Premul);

			if (ignorePixelScaling)
			{
				// convert from pixels to dp
				var density = Resources.DisplayMetrics.Density;
				// Truncates, e.g. w = 1080 at density 2.75 gives 392.
				info.Width = (int)(w / density);
				info.Height = (int)(h / density);
			}
			else
			{
				// use raw pixels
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
					// Recycle releases the bitmap's pixel memory before the managed wrapper is
					// disposed. An ObjectDisposedException from either call is ignored, and the
					// field is cleared regardless.
					bitmap.Recycle();
					bitmap.Dispose();
				}
				catch (ObjectDisposedException) { }

				bitmap = null;
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Unsubscribing first stops the element's event from reaching this view after it is
			// disposed.
			skiaView.RefreshRequested -= SkiaView_RefreshRequested;
			FreeBitmap();
			base.Dispose(disposing);
		}
	}
	/// <summary>
	/// Builds a native SkiaView for each Forms element and hands it that element.
	/// </summary>
	public class SkiaViewRenderer : Xamarin.Forms.Platform.Android.ViewRenderer<Mobile.UI.SkiaView, SkiaView>
	{
		public SkiaViewRenderer(Context context) : base(context)
		{
		}

		/// <summary>
		/// The native view for the current element, kept so it can be removed and disposed when the
		/// element changes.
		/// </summary>
		SkiaView control;
		protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Mobile.UI.SkiaView> e)
		{
			base.OnElementChanged(e);
			// On the first attach the native view is built for Element.
			if (Control == null)
			{
				control = new SkiaView(Context, Element);
				SetNativeControl(control);
			}

			if (e.OldElement != null)
			{
				// When the element is replaced, the native control built for the old element is
				// disposed and a new one is built for the new element.
				RemoveView(control);
				control.Dispose();
				if (e.NewElement != null)
				{
					control = new SkiaView(Context, e.NewElement);
					SetNativeControl(control);
				}
			}
		}
	}
}
