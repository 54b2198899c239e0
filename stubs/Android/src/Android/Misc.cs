// Stand-in for the smaller Android namespaces: Locations, Text, Webkit, Animation, Media, Net (Uri), Hardware.Camera2.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;

namespace Android.Locations
{
    public enum Availability { OutOfService = 0, TemporarilyUnavailable = 1, Available = 2 }

    public interface ILocationListener : Android.Runtime.IJavaObject
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, [Android.Runtime.GeneratedEnum] Availability status, Bundle extras);
    }

    public class Location : Java.Lang.Object
    {
        public Location(string provider) { Provider = provider; }
        public string Provider { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public float Accuracy { get; set; }
        public long Time { get; set; }
        /// <summary>
        /// Always true here, even for the fix built from the setting; Android reports true only for
        /// fixes that came from a mock provider.
        /// </summary>
        public bool IsFromMockProvider => true;
    }

    /// <summary>
    /// The phone's location: one fix, from METEOBOT_LOCATION="lat,lng" (none when unset), offered
    /// by the gps and network providers.
    /// </summary>
    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";

        private readonly List<ILocationListener> listeners = new List<ILocationListener>();

        public bool IsLocationEnabled => true;

        /// <summary>Only the providers the app may use, as Android lists them: gps needs fine location, network coarse or fine.</summary>
        public IList<string> GetProviders(bool enabledOnly)
        {
            bool granted(string permission) => AndroidX.Core.Content.ContextCompat.CheckSelfPermission(Application.Context, permission) == Android.Content.PM.Permission.Granted;
            var fine = granted(Android.Manifest.Permission.AccessFineLocation);
            return new List<string> { GpsProvider, NetworkProvider }
                .Where(p => fine || (p == NetworkProvider && granted(Android.Manifest.Permission.AccessCoarseLocation)))
                .ToList();
        }

        public Location GetLastKnownLocation(string provider)
        {
            var setting = System.Environment.GetEnvironmentVariable("METEOBOT_LOCATION");
            if (string.IsNullOrWhiteSpace(setting))
                return null;
            var parts = setting.Split(',');
            if (parts.Length != 2
                || !double.TryParse(parts[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var lat)
                || !double.TryParse(parts[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var lng))
                return null;
            // Each call builds a new fix stamped with the current time, so Time never ages as
            // Android's stored last fix does.
            return new Location(provider)
            {
                Latitude = lat,
                Longitude = lng,
                Accuracy = provider == GpsProvider ? 5f : 50f,
                Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
            };
        }

        /// <summary>
        /// The listener is only stored, and minTime and minDistance are ignored: no fix ever
        /// reaches OnLocationChanged, unlike Android, which delivers fixes as they arrive.
        /// </summary>
        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
        {
            lock (listeners)
                listeners.Add(listener);
        }

        public void RemoveUpdates(ILocationListener listener)
        {
            lock (listeners)
                listeners.RemoveAll(l => ReferenceEquals(l, listener));
        }
    }

    public class Address : Java.Lang.Object
    {
        public string Locality { get; set; }
        public string SubAdminArea { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    /// <summary>No geocoding service here: every look-up finds no address.</summary>
    public class Geocoder : Java.Lang.Object
    {
        public Geocoder(Context context) { }
        public Task<IList<Address>> GetFromLocationAsync(double latitude, double longitude, int maxResults)
            => Task.FromResult<IList<Address>>(new List<Address>());
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        Null = 0,
        ClassText = 1,
        ClassNumber = 2,
        ClassPhone = 3,
        ClassDatetime = 4,
        NumberFlagDecimal = 8192,
        NumberFlagSigned = 4096,
        TextFlagNoSuggestions = 524288,
        TextVariationPassword = 128,
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string text) { Text = text; }
        public string Text { get; }
    }
}

namespace Android.Text.Style
{
    public class CharacterStyle : Java.Lang.Object { }

    public class StyleSpan : CharacterStyle
    {
        public StyleSpan(Android.Graphics.TypefaceStyle style) { Style = style; }
        public Android.Graphics.TypefaceStyle Style { get; }
    }
}

namespace Android.Webkit
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class JavascriptInterfaceAttribute : Attribute { }
}

namespace Android.Animation
{
    public interface ITimeInterpolator : Android.Runtime.IJavaObject
    {
        float GetInterpolation(float input);
    }

    /// <summary>Animators here jump to their end at once (there are no frames to show).</summary>
    public abstract class Animator : Java.Lang.Object
    {
        public long Duration { get; private set; }
        public bool IsRunning { get; protected set; }
        public virtual Animator SetDuration(long duration) { Duration = duration; return this; }
        public void SetInterpolator(ITimeInterpolator value) { }
        public virtual void Start() { }
        public virtual void Cancel() => IsRunning = false;
        public virtual void End() => IsRunning = false;
    }

    public class ValueAnimator : Animator
    {
        private int[] values = new int[0];
        private readonly List<IAnimatorUpdateListener> listeners = new List<IAnimatorUpdateListener>();

        public Java.Lang.Object AnimatedValue { get; private set; }

        public static ValueAnimator OfInt(params int[] values) => new ValueAnimator { values = values };

        protected void SetValues(int[] values) => this.values = values;

        public new ValueAnimator SetDuration(long duration) { base.SetDuration(duration); return this; }

        /// <summary>
        /// Listeners see each given value once, in order, at once on the calling thread, with
        /// Duration ignored and IsRunning left false; Android interpolates between the values over
        /// the duration on later frames.
        /// </summary>
        public override void Start()
        {
            foreach (var value in values)
            {
                AnimatedValue = value;
                Apply(value);
                foreach (var l in listeners.ToArray())
                    l.OnAnimationUpdate(this);
            }
        }

        protected virtual void Apply(int value) { }

        public interface IAnimatorUpdateListener : Android.Runtime.IJavaObject
        {
            void OnAnimationUpdate(ValueAnimator animation);
        }
    }

    public sealed class ObjectAnimator : ValueAnimator
    {
        private object target;
        private string propertyName;

        public static ObjectAnimator OfInt(Java.Lang.Object target, string propertyName, params int[] values)
        {
            var animator = new ObjectAnimator { target = target, propertyName = propertyName };
            animator.SetValues(values);
            return animator;
        }

        public new ObjectAnimator SetDuration(long duration) { base.SetDuration(duration); return this; }

        protected override void Apply(int value)
        {
            // Looks up a writable .NET property of exactly this name and silently skips when there
            // is none; Android calls the Java setter named set plus the capitalised property name.
            var property = target?.GetType().GetProperty(propertyName);
            if (property != null && property.CanWrite)
                property.SetValue(target, value);
        }
    }

    public sealed class AnimatorSet : Animator
    {
        private Animator[] items = new Animator[0];
        public void PlaySequentially(params Animator[] items) => this.items = items;
        public override void Start() { foreach (var a in items) a.Start(); }
        /// <summary>
        /// End is not overridden, so ending the set leaves its children alone, whereas Android's
        /// AnimatorSet ends each child.
        /// </summary>
        public override void Cancel() { foreach (var a in items) a.Cancel(); }
    }
}

namespace Android.Media
{
    public enum AudioContentType { Unknown = 0, Speech = 1, Music = 2, Movie = 3, Sonification = 4 }
    public enum AudioUsageKind { Unknown = 0, Media = 1, Alarm = 4, Notification = 5 }

    public class AudioAttributes : Java.Lang.Object
    {
        public AudioContentType ContentType { get; private set; }
        public AudioUsageKind Usage { get; private set; }

        public class Builder : Java.Lang.Object
        {
            private readonly AudioAttributes result = new AudioAttributes();
            public Builder SetContentType(AudioContentType contentType) { result.ContentType = contentType; return this; }
            public Builder SetUsage(AudioUsageKind usage) { result.Usage = usage; return this; }
            public AudioAttributes Build() => result;
        }
    }

    public enum Stream { VoiceCall = 0, System = 1, Ring = 2, Music = 3, Alarm = 4, Notification = 5 }
    public enum Tone { PropBeep = 24, PropAck = 25, PropNack = 26, PropPrompt = 27, PropBeep2 = 28 }

    /// <summary>Plays a tone: prints it.</summary>
    public class ToneGenerator : Java.Lang.Object
    {
        private readonly Stream streamType;
        private readonly int volume;
        public ToneGenerator(Stream streamType, int volume) { this.streamType = streamType; this.volume = volume; }
        public bool StartTone(Tone toneType, int durationMs)
        {
            Console.WriteLine($"[tone] {toneType} {durationMs} ms ({streamType}, volume {volume})");
            return true;
        }
        public void Release() { }
    }
}

namespace Android.Net
{
    /// <summary>A URI as Android splits it: scheme, scheme-specific part, host, path.</summary>
    public sealed class Uri : Java.Lang.Object
    {
        private readonly string text;

        private Uri(string text, string scheme, string schemeSpecificPart, string fragment)
        {
            this.text = text;
            Scheme = scheme;
            SchemeSpecificPart = schemeSpecificPart;
            Fragment = fragment;
        }

        public static Uri Parse(string uriString)
        {
            // A null string parses as an empty URI here; Android's Uri.parse throws
            // NullPointerException.
            var text = uriString ?? string.Empty;
            var fragmentAt = text.IndexOf('#');
            var fragment = fragmentAt >= 0 ? text.Substring(fragmentAt + 1) : null;
            var body = fragmentAt >= 0 ? text.Substring(0, fragmentAt) : text;
            var colon = body.IndexOf(':');
            var slash = body.IndexOf('/');
            var scheme = colon > 0 && (slash < 0 || colon < slash) ? body.Substring(0, colon) : null;
            var ssp = scheme == null ? body : body.Substring(colon + 1);
            return new Uri(text, scheme, ssp, fragment);
        }

        /// <summary>
        /// Parts are joined as given, with no percent-encoding, unlike Android's Uri.fromParts.
        /// </summary>
        public static Uri FromParts(string scheme, string ssp, string fragment)
            => new Uri(scheme + ":" + ssp + (fragment == null ? string.Empty : "#" + fragment), scheme, ssp, fragment);

        public string Scheme { get; }
        public string SchemeSpecificPart { get; }
        /// <summary>
        /// Nothing is encoded or decoded here, so both forms are the same text; Android decodes the
        /// plain form.
        /// </summary>
        public string EncodedSchemeSpecificPart => SchemeSpecificPart;
        public string Fragment { get; }

        public string Host
        {
            get
            {
                if (SchemeSpecificPart == null || !SchemeSpecificPart.StartsWith("//"))
                    return null;
                var rest = SchemeSpecificPart.Substring(2);
                var end = rest.IndexOfAny(new[] { '/', '?' });
                return end < 0 ? rest : rest.Substring(0, end);
            }
        }

        public string Path
        {
            get
            {
                if (SchemeSpecificPart == null)
                    return null;
                // An opaque URI such as "mailto:a@b" has no "//", so its whole scheme-specific
                // part "a@b" comes back as the path; Android gives null for opaque URIs.
                var rest = SchemeSpecificPart.StartsWith("//") ? SchemeSpecificPart.Substring(2 + (Host?.Length ?? 0)) : SchemeSpecificPart;
                var q = rest.IndexOf('?');
                return q < 0 ? rest : rest.Substring(0, q);
            }
        }

        public override string ToString() => text;
        public override bool Equals(object obj) => obj is Uri u && u.text == text;
        public override int GetHashCode() => text.GetHashCode();
    }
}

namespace Android.Hardware.Camera2
{
    public enum LensFacing { Front = 0, Back = 1, External = 2 }

    public sealed class CameraCharacteristics : Java.Lang.Object
    {
        public sealed class Key : Java.Lang.Object
        {
            internal Key(string name) { Name = name; }
            public string Name { get; }
        }

        public static Key LensFacing { get; } = new Key("android.lens.facing");
        public static Key SensorInfoPixelArraySize { get; } = new Key("android.sensor.info.pixelArraySize");

        private readonly Dictionary<string, Java.Lang.Object> values = new Dictionary<string, Java.Lang.Object>();

        internal CameraCharacteristics(int facing, int width, int height)
        {
            values[LensFacing.Name] = facing;
            values[SensorInfoPixelArraySize.Name] = new Android.Util.Size(width, height);
        }

        public Java.Lang.Object Get(Key key) => values.TryGetValue(key.Name, out var v) ? v : null;
    }

    /// <summary>The stand-in phone's cameras: a 4000 x 3000 back camera and a 3264 x 2448 front camera.</summary>
    public class CameraManager : Java.Lang.Object
    {
        public string[] GetCameraIdList() => new[] { "0", "1" };

        public CameraCharacteristics GetCameraCharacteristics(string cameraId) => cameraId switch
        {
            "0" => new CameraCharacteristics((int)Android.Hardware.Camera2.LensFacing.Back, 4000, 3000),
            "1" => new CameraCharacteristics((int)Android.Hardware.Camera2.LensFacing.Front, 3264, 2448),
            _ => throw new ArgumentException("No camera " + cameraId),
        };
    }
}
