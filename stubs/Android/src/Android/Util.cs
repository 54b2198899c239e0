// Stand-in for Android.Util (DisplayMetrics of the stand-in phone, TypedValue, Log, Size, IAttributeSet) and the framework's Android.Resource ids.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.Util
{
    public interface IAttributeSet : Android.Runtime.IJavaObject
    {
        int AttributeCount { get; }
        string GetAttributeValue(string ns, string name);
    }

    /// <summary>The stand-in phone's screen: 1080 x 2280 pixels at density 2.75 (440 dpi).</summary>
    public class DisplayMetrics : Java.Lang.Object
    {
        public static DisplayMetrics Default { get; } = new DisplayMetrics
        {
            WidthPixels = 1080,
            HeightPixels = 2280,
            Density = 2.75f,
            ScaledDensity = 2.75f,
            DensityDpi = DisplayMetricsDensity.Xhigh,
            Xdpi = 440f,
            Ydpi = 440f,
        };

        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
        public float Density { get; set; }
        public float ScaledDensity { get; set; }
        public DisplayMetricsDensity DensityDpi { get; set; }
        public float Xdpi { get; set; }
        public float Ydpi { get; set; }

        public void SetTo(DisplayMetrics o)
        {
            WidthPixels = o.WidthPixels; HeightPixels = o.HeightPixels; Density = o.Density;
            ScaledDensity = o.ScaledDensity; DensityDpi = o.DensityDpi; Xdpi = o.Xdpi; Ydpi = o.Ydpi;
        }
    }

    public enum DisplayMetricsDensity
    {
        Low = 120,
        Medium = 160,
        High = 240,
        Xhigh = 320,
        Xxhigh = 480,
        Xxxhigh = 640,
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
        Pt = 3,
        In = 4,
        Mm = 5,
    }

    public class TypedValue : Java.Lang.Object
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            switch (unit)
            {
                case ComplexUnitType.Px: return value;
                case ComplexUnitType.Dip: return value * metrics.Density;
                case ComplexUnitType.Sp: return value * metrics.ScaledDensity;
                case ComplexUnitType.Pt: return value * metrics.Xdpi * (1.0f / 72);
                case ComplexUnitType.In: return value * metrics.Xdpi;
                case ComplexUnitType.Mm: return value * metrics.Xdpi * (1.0f / 25.4f);
                default: return 0;
            }
        }
    }

    public sealed class Size : Java.Lang.Object
    {
        public Size(int width, int height) { Width = width; Height = height; }
        public int Width { get; }
        public int Height { get; }
        public override string ToString() => Width + "x" + Height;
    }

    /// <summary>The log: written to standard error as "level/tag: message" (METEOBOT_LOG=0 silences it).</summary>
    public static class Log
    {
        private static readonly bool enabled = System.Environment.GetEnvironmentVariable("METEOBOT_LOG") != "0";

        private static int Write(string level, string tag, string msg)
        {
            if (enabled)
                Console.Error.WriteLine($"{level}/{tag}: {msg}");
            // Returns 0 whatever was written, where Android's Log methods return the number of
            // bytes written to the log.
            return 0;
        }

        public static int Error(string tag, string msg) => Write("E", tag, msg);
        public static int Wtf(string tag, string msg) => Write("F", tag, msg);
    }
}

namespace Android
{
    /// <summary>The framework's own resources (android.R): ids, layouts and attributes the app names.</summary>
    public sealed class Resource
    {
        public sealed class Id
        {
            public const int Content = 16908290;
            public const int Copy = 16908321;
            public const int Paste = 16908322;
            public const int PasteAsPlainText = 16908337;
            public const int Text1 = 16908308;
            public const int Text2 = 16908309;
            public const int Icon = 16908294;
            public const int Empty = 16908292;
            public const int List = 16908298;
        }

        public sealed class Layout
        {
            public const int SimpleListItem1 = 17367043;
            public const int SimpleSpinnerItem = 17367048;
            public const int SimpleSpinnerDropDownItem = 17367049;
        }

        /// <summary>
        /// Holds no attribute ids, unlike android.R.attr, which defines many.
        /// </summary>
        public sealed class Attribute
        {
        }

        public sealed class Color
        {
            public const int Transparent = 17170445;
            public const int White = 17170443;
            public const int Black = 17170444;
        }

        private static readonly Dictionary<string, int> ids = new Dictionary<string, int>
        {
            ["content"] = Id.Content, ["copy"] = Id.Copy, ["paste"] = Id.Paste, ["pasteAsPlainText"] = Id.PasteAsPlainText,
            ["text1"] = Id.Text1, ["text2"] = Id.Text2, ["icon"] = Id.Icon, ["empty"] = Id.Empty, ["list"] = Id.List,
        };

        internal static int IdOf(string name) => ids.TryGetValue(name, out var id) ? id : 0;

        internal static string LayoutName(int id) => id switch
        {
            Layout.SimpleListItem1 => "simple_list_item_1",
            Layout.SimpleSpinnerItem => "simple_spinner_item",
            Layout.SimpleSpinnerDropDownItem => "simple_spinner_dropdown_item",
            _ => null,
        };

        /// <summary>The framework layouts: a single TextView with id text1.</summary>
        internal static View CreateLayout(string name, Context context)
        {
            switch (name)
            {
                case "simple_list_item_1":
                case "simple_spinner_item":
                case "simple_spinner_dropdown_item":
                    return new Android.Widget.TextView(context) { Id = Id.Text1 };
                default:
                    return null;
            }
        }
    }

    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
            public const string Camera = "android.permission.CAMERA";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }
}
