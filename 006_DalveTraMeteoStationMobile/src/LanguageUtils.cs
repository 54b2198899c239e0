/*
 * Defines the app's languages and keeps the one the user chose. The LANG_* instances are shared
 * templates, and LanguagesArray hands out fresh copies of those listed in languagesArray.
 * SaveLanguageSettings writes a culture code to local storage under one key and can also push it
 * to the server. GetLanguageSettings reads that code back and maps it to a copy. SetLocale applies
 * a language to the thread cultures, the localization service and the measure units.
 */
using System;
using System.Globalization;
using System.Linq;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.Utility;
using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile
{
    public class LanguageUtils
    {
        #region private static fields

        /// <summary>
        /// Save and load share this storage key; changing it orphans choices saved under the old
        /// key.
        /// </summary>
        private static string KEY_LOCALE = "language";

        #endregion

        #region public static fields

        /// <summary>
        /// Culture holds the name passed to CultureInfo; only languages listed in languagesArray
        /// are returned by LanguagesArray or matched on load.
        /// </summary>
        public static readonly Language LANG_BG = new Language { FlagIconFileName = "bg.png", FullName = "Български", Culture = "bg-BG" };

	    public static readonly Language LANG_CZ = new Language { FlagIconFileName = "cz.png", FullName = "Čeština", Culture = "cs-CZ" };

	    public static readonly Language LANG_EN = new Language { FlagIconFileName = "en.png", FullName = "English", Culture = "en-US" };

	    public static readonly Language LANG_DE = new Language { FlagIconFileName = "de.png", FullName = "Deutsch", Culture = "de-DE" };

	    public static readonly Language LANG_ES = new Language { FlagIconFileName = "es.png", FullName = "Español", Culture = "es-ES" };

	    public static readonly Language LANG_RU = new Language { FlagIconFileName = "ru.png", FullName = "Русский", Culture = "ru-RU" };

        public static readonly Language LANG_UA = new Language { FlagIconFileName = "ua.png", FullName = "Українська", Culture = "uk-UA" };

        public static readonly Language LANG_IT = new Language { FlagIconFileName = "it.png", FullName = "Italiano", Culture = "it-IT" };

        public static readonly Language LANG_LT = new Language { FlagIconFileName = "lt.png", FullName = "Lietuvių", Culture = "lt-LT" };

        public static readonly Language LANG_HU = new Language { FlagIconFileName = "hu.png", FullName = "Magyar", Culture = "hu-HU" };

        public static readonly Language LANG_RO = new Language { FlagIconFileName = "ro.png", FullName = "Română", Culture = "ro-RO" };

        public static readonly Language LANG_MK = new Language { FlagIconFileName = "mk.png", FullName = "Македонски", Culture = "mk-MK" };

        public static readonly Language LANG_NL = new Language { FlagIconFileName = "nl.png", FullName = "Nederlands", Culture = "nl-NL" };

        public static readonly Language LANG_RS = new Language { FlagIconFileName = "rs.png", FullName = "Srpski", Culture = "sr-Latn-RS" };

        public static readonly Language LANG_TR = new Language { FlagIconFileName = "tr.png", FullName = "Türkçe", Culture = "tr-TR" };

        public static readonly Language LANG_PL = new Language { FlagIconFileName = "pl.png", FullName = "Polski", Culture = "pl-PL" };
        #endregion

        #region public static properties

        public static Language[] LanguagesArray
        {
            get
            {
                // Builds new copies on every read, so toggling IsSelected on one list never
                // touches the shared statics or another caller's list.
                return languagesArray.Select(x => new Language(x)).ToArray();
            }
        }
        #endregion

        #region private static fields

        /// <summary>
        /// Array order is list order: Bulgarian, then English.
        /// </summary>
        private static readonly Language[] languagesArray = new[]
        {
            LANG_BG,
            LANG_EN,
        };

        #endregion

        #region public static methods

        /// <summary>
        /// Saves the locale settings.
        /// </summary>
        /// <param name="lang">Locale settings value to save.</param>
        /// <param name="syncWithServer">Tell if the culture should also be sent to the server.</param>
        public static void SaveLanguageSettings(Language lang, bool syncWithServer = true)
        {
            // Only the culture code is stored, not the Language object.
            DependencyService.Get<ILocalStorage>().SaveAsync(KEY_LOCALE, lang.Culture);

            // Passing false keeps the change on the device only.
            if (syncWithServer)
            {
                UserLoginPreferenceServiceHelper.SaveCulture(lang.Culture);
            }
        }

        /// <summary>
        /// Gets saved locale settings.
        /// </summary>
        /// <returns>The saved language, or null if none matches.</returns>
        public static Language GetLanguageSettings()
        {
            // Convert.ToString turns a missing (null) value into an empty string, which matches no
            // entry.
            var language = Convert.ToString(DependencyService.Get<ILocalStorage>()
                .Load(KEY_LOCALE));

            // Returns a copy or null; for example, a stored "de-DE" gives null because German is
            // not in languagesArray. Compare results by Culture, not by reference to LANG_*.
            return LanguagesArray.FirstOrDefault(x => x.Culture == language);
        }

        /// <summary>
        /// Sets application locale.
        /// </summary>
        /// <param name="lang">Language, which locale should be set.</param>
        /// <param name="sendUpdateNotification">Tell if need to send notification.</param>
        public static void SetLocale(Language lang, bool sendUpdateNotification = false)
        {
            // CultureInfo throws for a null or unrecognised culture name.
            var ci = new CultureInfo(lang.Culture);
            // Sets the defaults used by threads that have not set their own culture.
            CultureInfo.DefaultThreadCurrentCulture = ci;
            CultureInfo.DefaultThreadCurrentUICulture = ci;

            DependencyService.Get<ILocalizeService>().SetLocale(ci);
            // Runs only after the culture and localization changes above.
            MeasureUnits.Instance.Refresh();

            // Listeners are notified only when the caller asks; the default is false.
            if (sendUpdateNotification)
            {
                UserPreferencesService.Instance.NotifyUpdated();
            }
        }

        #endregion
    }
}
