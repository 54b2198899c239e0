// Stand-in for Plugin.BluetoothLE's AdapterStatus.
namespace Plugin.BluetoothLE
{
    public enum AdapterStatus
    {
        Unknown,
        Unsupported,
        Unauthorized,
        PoweredOff,
        PoweredOn,
        Resetting
    }
}
