// Stand-in for ZXing.Net.Maui's BarcodeReaderOptions.
namespace ZXing.Net.Maui
{
    public record BarcodeReaderOptions
    {
        /// <summary>Report every code in the picture rather than the first one.</summary>
        public bool Multiple { get; init; }

        /// <summary>The formats to look for; none set looks for every format.</summary>
        public BarcodeFormat Formats { get; init; }
    }
}
