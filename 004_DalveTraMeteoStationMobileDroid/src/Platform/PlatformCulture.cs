/*
 * Normalises a locale name to dashes, then splits it into a language code and one locale code,
 * leaving the locale code empty when there is no region part.
 */
using System;

namespace DalveTra.MeteoStation.Mobile.Droid.Platform
{
    /// <summary>
    /// A platform locale name ("pt-BR", "pt_BR" or "pt") split into its language and locale codes.
    /// </summary>
    public class PlatformCulture
    {
        public PlatformCulture(string platformCultureString)
        {
            if (String.IsNullOrEmpty(platformCultureString))
            {
                throw new ArgumentException("Expected culture identifier", nameof(platformCultureString));
            }

            // Android writes "pt_BR"; .NET writes "pt-BR".
            PlatformString = platformCultureString.Replace("_", "-");
            var dashIndex = PlatformString.IndexOf("-", StringComparison.Ordinal);
            // Only a dash after the first character counts: "zh_Hant_TW" gives language "zh" and
            // locale "Hant", with "TW" dropped, while "-BR" keeps the whole string as its
            // language.
            if (dashIndex > 0)
            {
                var parts = PlatformString.Split('-');
                LanguageCode = parts[0];
                LocaleCode = parts[1];
            }
            else
            {
                LanguageCode = PlatformString;
                LocaleCode = "";
            }
        }

        public string PlatformString { get; private set; }

        public string LanguageCode { get; private set; }

        public string LocaleCode { get; private set; }

        public override string ToString()
        {
            return PlatformString;
        }
    }
}
