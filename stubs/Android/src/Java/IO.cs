// Stand-in for Java.IO and Java.Util/Java.Nio/Java.Interop (Mono.Android): files on the local disk, locales from .NET cultures.
using System;
using System.Globalization;

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path) { Path = path; }
        public File(File parent, string child) { Path = System.IO.Path.Combine(parent.Path, child); }
        public File(string parent, string child) { Path = System.IO.Path.Combine(parent, child); }
        public string Path { get; }
        public string AbsolutePath => System.IO.Path.GetFullPath(Path);
        public string Name => System.IO.Path.GetFileName(Path);
        public bool Exists() => System.IO.File.Exists(Path) || System.IO.Directory.Exists(Path);
        public bool Delete()
        {
            if (System.IO.File.Exists(Path)) { System.IO.File.Delete(Path); return true; }
            // Non-empty directories are deleted along with their contents here, whereas
            // java.io.File.delete removes only an empty directory and otherwise returns false.
            if (System.IO.Directory.Exists(Path)) { System.IO.Directory.Delete(Path, true); return true; }
            return false;
        }
        public override string ToString() => Path;
    }

    public class IOException : Java.Lang.Exception
    {
        public IOException() { }
        public IOException(string message) : base(message) { }
    }
}

namespace Java.Util
{
    public class Locale : Java.Lang.Object
    {
        public Locale(string language) : this(language, string.Empty) { }
        public Locale(string language, string country)
        {
            // Null becomes an empty string, and the case is kept as given; Java's Locale throws on
            // null, lowercases the language and uppercases the country.
            Language = language ?? string.Empty;
            Country = country ?? string.Empty;
        }

        public string Language { get; }
        public string Country { get; }

        public static Locale Default { get; set; } = new Locale(CultureInfo.CurrentCulture.TwoLetterISOLanguageName);

        /// <summary>The country's name in the given locale's language (as far as .NET knows it).</summary>
        public string GetDisplayCountry(Locale inLocale)
        {
            if (string.IsNullOrEmpty(Country))
                return string.Empty;
            try
            {
                var region = new RegionInfo(Country);
                if (inLocale == null || string.IsNullOrEmpty(inLocale.Language))
                    return region.DisplayName;
                if (inLocale.Language == "en")
                    return region.EnglishName;
                // The region of language-country is named in that language (its native name).
                return new RegionInfo(inLocale.Language + "-" + Country).NativeName;
            }
            catch (ArgumentException)
            {
                return Country;
            }
        }

        public override string ToString() => string.IsNullOrEmpty(Country) ? Language : Language + "_" + Country;
    }
}

namespace Java.Interop
{
    /// <summary>Marks a method that Java code may call.</summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
    public sealed class ExportAttribute : Attribute
    {
        public ExportAttribute() { }
        public ExportAttribute(string name) { Name = name; }
        public string Name { get; }
    }
}

namespace Java.Nio
{
    public class ByteBuffer : Java.Lang.Object { }
}

namespace Java.Util.Concurrent
{
    public class TimeUnit : Java.Lang.Object { }
}

namespace AndroidX.AppCompat.Content.Res
{
    public static class AppCompatResources
    {
    }
}

namespace Android.OS
{
    public static class Environment
    {
        public const string DirectoryPictures = "Pictures";
        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
            => new Java.IO.File(System.IO.Path.Combine(Microsoft.Maui.PlatformStandIns.DataDirectory, "sdcard", type));
    }
}
