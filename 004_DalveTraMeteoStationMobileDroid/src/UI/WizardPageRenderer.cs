/*
 * Draws a full-size linear gradient behind the wizard's carousel pages on Android.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using System.Linq;
using Xamarin.Forms.Platform.Android;
using NativeColor = Android.Graphics.Color;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class WizardPageRenderer : CarouselPageRenderer
    {
        private GradientDrawable gradientDrawable;

        public WizardPageRenderer(Context context) : base(context)
        {
        }

        protected override void DispatchDraw(Canvas canvas)
        {
            // The gradient is rebuilt from the current Width and Height on every draw, so it
            // follows size changes.
            var gradient = Mobile.UI.LinearGradient.GetWizardStyle(Width, Height);
            var startX = (float)gradient.Start.X;
            var startY = (float)gradient.Start.Y;
            var endX = (float)gradient.End.X;
            var endY = (float)gradient.End.Y;
            var colors = gradient.Colors.Select(x => (int)x.ToAndroid()).ToArray();
            var locations = gradient.Locations;

            // Clamp repeats the edge colors beyond the start and end points; locations set each
            // color's position along the line.
            var linearGradient = new LinearGradient(startX, startY, endX, endY, colors, locations, Shader.TileMode.Clamp);

            var p = new Paint();
            p.SetShader(linearGradient);
            canvas.DrawPaint(p);

            // Painting first and calling base afterwards keeps the child pages drawn on top of the
            // gradient.
            base.DispatchDraw(canvas);
        }
    }
}
