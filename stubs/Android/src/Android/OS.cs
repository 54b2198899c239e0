// Stand-in for Android.OS (Bundle, Build, Handler/Looper on the host's UI loop, PowerManager).
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Maui.Dispatching;

namespace Android.OS
{
    public interface IParcelable : Android.Runtime.IJavaObject { }

    /// <summary>Keys to values, as Android's Bundle; values are kept as plain .NET values.</summary>
    public class Bundle : Java.Lang.Object, IParcelable
    {
        private readonly Dictionary<string, object> map = new Dictionary<string, object>();

        public Bundle() { }
        public Bundle(Bundle b) { if (b != null) foreach (var pair in b.map) map[pair.Key] = pair.Value; }

        /// <summary>
        /// Gives a new, writable bundle on each read; Android's Bundle.EMPTY is one shared
        /// instance.
        /// </summary>
        public static Bundle Empty => new Bundle();

        internal void Put(string key, object value) { lock (map) map[key] = value; }
        internal object GetRaw(string key) { lock (map) return map.TryGetValue(key, out var v) ? v : null; }

        private T Get<T>(string key, T defaultValue)
        {
            lock (map)
                return key != null && map.TryGetValue(key, out var v) && v is T t ? t : defaultValue;
        }

        public ICollection<string> KeySet() { lock (map) return map.Keys.ToList(); }
        public bool ContainsKey(string key) { lock (map) return map.ContainsKey(key); }
        public void Remove(string key) { lock (map) map.Remove(key); }
        public void Clear() { lock (map) map.Clear(); }

        public Java.Lang.Object Get(string key)
        {
            var v = GetRaw(key);
            return v switch
            {
                null => null,
                Java.Lang.Object o => o,
                string s => s,
                int i => i,
                long l => l,
                bool b => b,
                double d => d,
                float f => f,
                _ => new Java.Lang.ValueObject<object>(v),
            };
        }

        public void PutString(string key, string value) => Put(key, value);
        public void PutInt(string key, int value) => Put(key, value);
        public void PutLong(string key, long value) => Put(key, value);
        public void PutBoolean(string key, bool value) => Put(key, value);
        public void PutFloat(string key, float value) => Put(key, value);
        public void PutParcelable(string key, IParcelable value) => Put(key, value);

        public string GetString(string key) => Get<string>(key, null);
        public string GetString(string key, string defaultValue) => Get(key, defaultValue);
        public int GetInt(string key) => Get(key, 0);
        public int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public long GetLong(string key) => Get(key, 0L);
        public long GetLong(string key, long defaultValue) => Get(key, defaultValue);
        public bool GetBoolean(string key) => Get(key, false);
        public bool GetBoolean(string key, bool defaultValue) => Get(key, defaultValue);
        public double GetDouble(string key) => Get(key, 0d);
        public double GetDouble(string key, double defaultValue) => Get(key, defaultValue);
        public float GetFloat(string key) => Get(key, 0f);
        public int[] GetIntArray(string key) => Get<int[]>(key, null);
        public Bundle GetBundle(string key) => Get<Bundle>(key, null);
        public void PutBundle(string key, Bundle value) => Put(key, value);

        public override string ToString() { lock (map) return "Bundle[{" + string.Join(", ", map.Select(p => p.Key + "=" + p.Value)) + "}]"; }
    }

    public enum BuildVersionCodes
    {
        Base = 1,
        Kitkat = 19,
        Lollipop = 21,
        M = 23,
        N = 24,
        NMr1 = 25,
        O = 26,
        OMr1 = 27,
        P = 28,
        Q = 29,
        R = 30,
        S = 31,
        SV2 = 32,
        Tiramisu = 33,
        UpsideDownCake = 34,
        VanillaIceCream = 35,
    }

    /// <summary>The device this stands in for: an Android 14 (API 34) emulator.</summary>
    public static class Build
    {
        public static string Model => "Android SDK built for x86_64";
        public static string Device => "generic_x86_64";

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.UpsideDownCake;
            public static string Release => "14";
        }
    }

    public class Looper : Java.Lang.Object
    {
        private Looper() { }
        public static Looper MainLooper { get; } = new Looper();
        /// <summary>
        /// Does nothing; Android's Looper.prepare gives the calling thread its own looper and
        /// throws if it has one already.
        /// </summary>
        public static void Prepare() { }
    }

    /// <summary>Runs posted work on the UI loop (the only looper here).</summary>
    public class Handler : Java.Lang.Object
    {
        public Handler() { }
        public Handler(Looper looper) { Looper = looper; }
        public Looper Looper { get; } = Looper.MainLooper;

        /// <summary>
        /// Always returns true; Android's post returns false once the handler's looper is quitting.
        /// </summary>
        public bool Post(Action action) { UiLoop.Post(action); return true; }
        public bool Post(Java.Lang.IRunnable r) => Post(r.Run);
        public bool PostDelayed(Action action, long delayMillis)
        {
            UiLoop.PostDelayed(TimeSpan.FromMilliseconds(Math.Max(0, delayMillis)), action);
            return true;
        }
        public bool PostDelayed(Java.Lang.IRunnable r, long delayMillis) => PostDelayed(r.Run, delayMillis);
    }

    public class PowerManager : Java.Lang.Object
    {
    }

    public static class Process
    {
    }
}
