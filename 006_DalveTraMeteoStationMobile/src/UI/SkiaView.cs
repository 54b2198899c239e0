/*
 * Base view for SkiaSharp-drawn controls: subclasses override Draw to paint onto a surface and
 * OnPointer to receive pointer input, and call Refresh to raise RefreshRequested so listeners can
 * redraw. Static helpers load the regular and semi-bold fonts from app assets and read the screen
 * density through the dependency service.
 */
using System;

using Xamarin.Forms;
using DalveTra.MeteoStation.Mobile.Events;
using SkiaSharp;
using System.IO;
using System.Collections.Generic;
using DalveTra.MeteoStation.Mobile.Platform;

namespace DalveTra.MeteoStation.Mobile.UI
{
    public class SkiaView : View
    {
        internal static SKTypeface GetDefaultTypeface()
        {
            IAssets assets = DependencyService.Get<IAssets>();
            using (Stream stream =assets.GetContentStream("Fonts/OpenSans-Regular") )
            {
                SKStreamAsset asset;
                using (var memoryStream = new MemoryStream())
                {
                    stream.CopyTo(memoryStream);
                    // The asset is copied fully into a byte array, so the typeface is built from
                    // in-memory bytes rather than from the asset stream that the using block
                    // disposes.
                    asset = new SKMemoryStream(memoryStream.ToArray());
                }
                return SKTypeface.FromStream(asset);
            }
        }

        internal static SKTypeface GetBoldTypeface()
        {
            IAssets assets = DependencyService.Get<IAssets>();
            using (Stream stream =assets.GetContentStream("Fonts/OpenSans-SemiBold") )
            {
                SKStreamAsset asset;
                using (var memoryStream = new MemoryStream())
                {
                    stream.CopyTo(memoryStream);
                    asset = new SKMemoryStream(memoryStream.ToArray());
                }
                return SKTypeface.FromStream(asset);
            }
        }

        /// <summary>
        /// Reads ScreenDensity from the IDeviceInfoService registered with the dependency service.
        /// </summary>
        internal static float GetScalingFactor() {
            return Xamarin.Forms.DependencyService.Get<DalveTra.MeteoStation.Mobile.Platform.IDeviceInfoService>().ScreenDensity;
        }

        public event EventHandler RefreshRequested;

        /// <summary>
        /// With no handler attached, the null-conditional invoke makes this a no-op.
        /// </summary>
        public virtual void Refresh()
        {
            RefreshRequested?.Invoke(this, EventArgs.Empty);
        }

        public virtual void OnPointer(PointerEventArgs e)
        {

        }

        public virtual void Draw(SKSurface surface, SKImageInfo info)
        {
        }

        public SkiaView()
        {
        }
    }
}
