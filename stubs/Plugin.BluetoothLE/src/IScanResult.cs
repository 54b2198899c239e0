// Stand-in for Plugin.BluetoothLE's IScanResult and IAdvertisementData, with plain classes to hand results to the adapter.
using System.Collections.Generic;

namespace Plugin.BluetoothLE
{
    public interface IAdvertisementData
    {
        string LocalName { get; }

        IEnumerable<byte[]> ServiceData { get; }
    }

    /// <summary>
    /// Unlike the library's IScanResult, this one has no Device or Rssi, only the advertisement.
    /// </summary>
    public interface IScanResult
    {
        IAdvertisementData AdvertisementData { get; }
    }

    public class AdvertisementData : IAdvertisementData
    {
        public string LocalName { get; set; }

        public IEnumerable<byte[]> ServiceData { get; set; }
    }

    public class ScanResult : IScanResult
    {
        public ScanResult(IAdvertisementData advertisementData)
        {
            AdvertisementData = advertisementData;
        }

        public IAdvertisementData AdvertisementData { get; }
    }
}
