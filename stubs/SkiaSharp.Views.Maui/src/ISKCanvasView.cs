// Stand-in for SkiaSharp.Views.Maui's ISKCanvasView: the way the platform side hands touches to a canvas view.
namespace SkiaSharp.Views.Maui
{
    public interface ISKCanvasView
    {
        void OnTouch(SKTouchEventArgs e);
    }
}
