/*
 * Applies the app's chosen culture to .NET threads and to the generated resource classes, and
 * keeps a matching Java Locale for country-name lookups. SetLocale must run first: the region-code
 * and country-name methods read the static culture and locale it stores. GetCurrentCultureInfo
 * returns that stored culture, which is null before any call.
 */
using Android.App;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Mobile.Resources;
using System.Globalization;
using Java.Util;

namespace DalveTra.MeteoStation.Mobile.Droid.Platform
{
    using Common = DalveTra.MeteoStation.Localization.Text.Common;
    using Measurement = DalveTra.MeteoStation.Localization.Text.Measurement;
    using Nitro = DalveTra.MeteoStation.Localization.Text.Nitro;

    public class LocalizeService : ILocalizeService
    {
        /// <summary>
        /// Static and so shared by all instances; a culture set through one instance is seen by
        /// every other.
        /// </summary>
        private static CultureInfo CurrentCultureInfo;
        private static Locale CurrentLocale;

        public string GetCountryName(string countryCode)
        {
            try
            {
                // A locale with no language and only a country code gives that country's name in
                // the current locale's language, e.g. "DE" under a French locale gives
                // "Allemagne". Any exception returns the code unchanged.
                return new Locale(string.Empty, countryCode).GetDisplayCountry(CurrentLocale);
            }
            catch
            {
                return countryCode;
            }
        }

        public string GetCurrentRegionCode()
        {
            // The region comes from the culture's LCID, so this throws NullReferenceException when
            // SetLocale has not run.
            var region = new RegionInfo(CurrentCultureInfo.LCID);
            return region.TwoLetterISORegionName;
        }

        public void SetLocale(CultureInfo ci)
        {
            // Formatting uses CurrentCulture and resource lookups use CurrentUICulture, so both
            // are set.
            System.Threading.Thread.CurrentThread.CurrentCulture = ci;
            System.Threading.Thread.CurrentThread.CurrentUICulture = ci;
            CultureInfo.CurrentCulture = ci;

            CurrentCultureInfo = ci;

            var region = new RegionInfo(ci.LCID);
            // The Java locale pairs the culture's two-letter language with its region, e.g. fr-CH
            // gives language "fr" and country "CH".
            CurrentLocale = new Locale(ci.TwoLetterISOLanguageName, region.TwoLetterISORegionName);

            // Each resource class is given the culture explicitly, so its strings follow the
            // chosen language whatever thread reads them.
            AppResources.Culture = CurrentCultureInfo;
            BBCH.Culture = CurrentCultureInfo;
            Common.Culture = CurrentCultureInfo;
            CropVariety.Culture = CurrentCultureInfo;
            Measurement.Culture = CurrentCultureInfo;
            Nitro.Culture = CurrentCultureInfo;
        }

        public CultureInfo GetCurrentCultureInfo()
        {
            var androidLocale = "en";

            CultureInfo ci = null;
            try
            {
                ci = CurrentCultureInfo;
            }
            catch (CultureNotFoundException)
            {
                try
                {
                    ci = new CultureInfo(ToDotnetFallbackLanguage(new PlatformCulture(androidLocale)));
                }
                catch (CultureNotFoundException)
                {
                    ci = new CultureInfo("en");
                }
            }
            return ci;
        }

        string AndroidToDotnetLanguage(string androidLanguage)
        {
            var netLanguage = androidLanguage;
            switch (androidLanguage)
            {
                case "ms-BN":   // "Malaysian (Brunei)" not supported .NET culture
                case "ms-MY":   // "Malaysian (Malaysia)" not supported .NET culture
                case "ms-SG":   // "Malaysian (Singapore)" not supported .NET culture
                    netLanguage = "ms"; // closest supported
                    break;
                case "in-ID":  // "Indonesian (Indonesia)" has different code in our .NET Resx projects
                    netLanguage = "id-ID"; // correct code for .NET
                    break;
                case "gsw-CH":  // "Schwiizertüütsch (Swiss German)" not supported .NET culture
                    netLanguage = "de-CH"; // closest supported
                    break;
            }
            return netLanguage;
        }

        string ToDotnetFallbackLanguage(PlatformCulture platCulture)
        {
            var netLanguage = platCulture.LanguageCode; // use the first part of the identifier (two chars, usually);

            if (platCulture.LanguageCode == "gsw")
                netLanguage = "de-CH";  // equivalent to "Schwiizertüütsch (Swiss German)"

            return netLanguage;
        }
    }
}
