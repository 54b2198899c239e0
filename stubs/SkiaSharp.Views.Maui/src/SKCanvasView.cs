// Stand-in for SkiaSharp.Views.Maui.Controls' SKCanvasView: InvalidateSurface paints into a SkiaSharp surface of the view's size.
using System;
using Microsoft.Maui.Controls;

namespace SkiaSharp.Views.Maui.Controls
{
    public class SKCanvasView : View, ISKCanvasView
    {
        public static readonly BindableProperty EnableTouchEventsProperty =
            BindableProperty.Create(nameof(EnableTouchEvents), typeof(bool), typeof(SKCanvasView), false);

        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

        public event EventHandler<SKTouchEventArgs> Touch;

        public bool EnableTouchEvents
        {
            get => (bool)GetValue(EnableTouchEventsProperty);
            set => SetValue(EnableTouchEventsProperty, value);
        }

        /// <summary>
        /// Paints now: a surface of Width x Height pixels is made and handed to OnPaintSurface. A view
        /// that has no size yet is not painted.
        /// </summary>
        public void InvalidateSurface()
        {
            if (Width <= 0 || Height <= 0)
                return;

            var info = new SKImageInfo((int)Math.Ceiling(Width), (int)Math.Ceiling(Height), SKImageInfo.PlatformColorType, SKAlphaType.Premul);
            using (var surface = SKSurface.Create(info))
            {
                if (surface is null)
                    return;
                OnPaintSurface(new SKPaintSurfaceEventArgs(surface, info));
                surface.Canvas.Flush();
            }
        }

        protected virtual void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            PaintSurface?.Invoke(this, e);
        }

        protected virtual void OnTouch(SKTouchEventArgs e)
        {
            Touch?.Invoke(this, e);
        }

        /// <summary>Touches reach the view only while EnableTouchEvents is set, as with the platform handler.</summary>
        void ISKCanvasView.OnTouch(SKTouchEventArgs e)
        {
            if (EnableTouchEvents)
            {
                OnTouch(e);
            }
        }
    }
}
