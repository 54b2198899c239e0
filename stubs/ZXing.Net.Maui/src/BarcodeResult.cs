// Stand-in for ZXing.Net.Maui's BarcodeResult.
namespace ZXing.Net.Maui
{
    public class BarcodeResult
    {
        public BarcodeResult(string value)
        {
            Value = value;
        }

        /// <summary>The text the code holds.</summary>
        public string Value { get; }
    }
}
