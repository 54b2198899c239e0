// Stand-in for Plugin.BluetoothLE's CrossBleAdapter: the shared adapter, by default the stand-in Adapter.
using System;

namespace Plugin.BluetoothLE
{
    public static class CrossBleAdapter
    {
        static readonly Lazy<IAdapter> defaultAdapter = new Lazy<IAdapter>(() => new Adapter());
        static IAdapter current;

        public static IAdapter Current
        {
            get => current ?? defaultAdapter.Value;
            set => current = value;
        }
    }
}
