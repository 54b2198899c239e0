// Stand-in for ZXing.Net.Maui's frame decoding: the pixels of a picture file (SkiaSharp) handed to ZXing.Net.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using SkiaSharp;
using ZXing.Common;

namespace ZXing.Net.Maui
{
    static class PictureDecoder
    {
        /// <summary>The codes found in the picture; none when the file cannot be read as a picture.</summary>
        public static BarcodeResult[] Decode(string path, BarcodeReaderOptions options)
        {
            if (!File.Exists(path))
                return Array.Empty<BarcodeResult>();

            using (var image = SKImage.FromEncodedData(path))
            {
                if (image is null)
                    return Array.Empty<BarcodeResult>();

                var info = new SKImageInfo(image.Width, image.Height, SKColorType.Bgra8888, SKAlphaType.Unpremul);
                var pixels = new byte[info.BytesSize];
                var handle = GCHandle.Alloc(pixels, GCHandleType.Pinned);
                try
                {
                    if (!image.ReadPixels(info, handle.AddrOfPinnedObject(), info.RowBytes, 0, 0))
                        return Array.Empty<BarcodeResult>();
                }
                finally
                {
                    handle.Free();
                }

                var source = new RGBLuminanceSource(pixels, info.Width, info.Height, RGBLuminanceSource.BitmapFormat.BGRA32);
                // Rotation and the harder search are always on here, while the library takes
                // AutoRotate and TryHarder from the reader options.
                var reader = new BarcodeReaderGeneric
                {
                    AutoRotate = true,
                    Options = new DecodingOptions { TryHarder = true, PossibleFormats = GetFormats(options?.Formats ?? 0) },
                };

                var results = options?.Multiple == true
                    ? reader.DecodeMultiple(source)
                    : new[] { reader.Decode(source) };

                // Only each code's text is kept here, while the library's results also give each
                // code's format.
                return (results ?? Array.Empty<Result>())
                    .Where(x => x is not null)
                    .Select(x => new BarcodeResult(x.Text))
                    .ToArray();
            }
        }

        static IList<ZXing.BarcodeFormat> GetFormats(BarcodeFormat formats)
        {
            if (formats == 0)
                return null;

            var list = new List<ZXing.BarcodeFormat>();
            if (formats.HasFlag(BarcodeFormat.QrCode))
                list.Add(ZXing.BarcodeFormat.QR_CODE);
            return list;
        }
    }
}
