/*
 * Keeps a fixed catalogue of supported languages, stores the chosen one as its culture code in
 * local storage, reads that code back by matching it against the catalogue, and applies it to the
 * process-wide default cultures. InitializeLocalization chains the read and the apply for startup.
 * SaveLanguageSettings only stores the code, optionally sending it to the server as well. It
 * doesn't call SetLocale, so a caller changing language calls both. The storage and localization
 * services are resolved through DependencyService unless a caller passes them in.
 */
using System.Globalization;
using System.Linq;
using Microsoft.Maui.Controls;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.Utility;

namespace DalveTra.MeteoStation.Mobile
{
    public class LanguageUtils
    {
        public LanguageUtils()
        {
        }

        /// <summary>
        /// Storage key shared by the save and load paths. Renaming it makes a previously saved
        /// choice unreadable, so GetLanguageSettings returns null until a new one is saved.
        /// </summary>
        private static string KEY_LOCALE = "language";

        /// <summary>
        /// Culture is the string SetLocale passes to the CultureInfo constructor, and also the
        /// value stored and compared on load. Each one must therefore be a culture name the runtime
        /// accepts, and unique within the catalogue. ShortName is left null in every entry.
        /// </summary>
        public static readonly Language LANG_AZ_Latn = new Language() { FlagIconFileName = "az.png", FullName = "Azərbaycanca", Culture = "az-Latn-AZ" };
        public static readonly Language LANG_BG = new Language() { FlagIconFileName = "bg.png", FullName = "Български", Culture = "bg-BG" };

        public static readonly Language LANG_CZ = new Language() { FlagIconFileName = "cz.png", FullName = "Čeština", Culture = "cs-CZ" };
        public static readonly Language LANG_EL = new Language() { FlagIconFileName = "gr.png", FullName = "Ελληνικά", Culture = "el-GR" };
        public static readonly Language LANG_EN = new Language() { FlagIconFileName = "en.png", FullName = "English", Culture = "en-US" };
        public static readonly Language LANG_DE = new Language() { FlagIconFileName = "de.png", FullName = "Deutsch", Culture = "de-DE" };
        public static readonly Language LANG_ES = new Language() { FlagIconFileName = "es.png", FullName = "Español", Culture = "es-ES" };
        public static readonly Language LANG_HR = new Language() { FlagIconFileName = "hr.png", FullName = "Hrvatski", Culture = "hr-HR" };
        public static readonly Language LANG_RU = new Language() { FlagIconFileName = "ru.png", FullName = "Русский", Culture = "ru-RU" };
        public static readonly Language LANG_UA = new Language() { FlagIconFileName = "ua.png", FullName = "Українська", Culture = "uk-UA" };

        public static readonly Language LANG_ID = new Language() { FlagIconFileName = "id.png", FullName = "Indonesia", Culture = "id-ID" };
        public static readonly Language LANG_IT = new Language() { FlagIconFileName = "it.png", FullName = "Italiano", Culture = "it-IT" };
        public static readonly Language LANG_LT = new Language() { FlagIconFileName = "lt.png", FullName = "Lietuvių", Culture = "lt-LT" };

        public static readonly Language LANG_HU = new Language() { FlagIconFileName = "hu.png", FullName = "Magyar", Culture = "hu-HU" };
        public static readonly Language LANG_RO = new Language() { FlagIconFileName = "ro.png", FullName = "Română", Culture = "ro-RO" };
        public static readonly Language LANG_MK = new Language() { FlagIconFileName = "mk.png", FullName = "Македонски", Culture = "mk-MK" };

        public static readonly Language LANG_NL = new Language() { FlagIconFileName = "nl.png", FullName = "Nederlands", Culture = "nl-NL" };
        public static readonly Language LANG_RS_Latn = new Language() { FlagIconFileName = "rs.png", FullName = "Srpski", Culture = "sr-Latn-RS" };
        public static readonly Language LANG_TR = new Language() { FlagIconFileName = "tr.png", FullName = "Türkçe", Culture = "tr-TR" };
        public static readonly Language LANG_PL = new Language() { FlagIconFileName = "pl.png", FullName = "Polski", Culture = "pl-PL" };
        /// <summary>
        /// Both Uzbek entries use the same flag file; only Culture and FullName tell them apart.
        /// </summary>
        public static readonly Language LANG_UZ_Cyrl = new Language() { FlagIconFileName = "uz.png", FullName = "Ўзбекча", Culture = "uz-Cyrl-UZ" };
        public static readonly Language LANG_UZ_Latn = new Language() { FlagIconFileName = "uz.png", FullName = "Oʻzbekcha", Culture = "uz-Latn-UZ" };

        /// <summary>
        /// LanguagesArray yields the entries in this order, and GetLanguageSettings scans them in
        /// this order with FirstOrDefault. A duplicate Culture would make the later entry
        /// unreachable.
        /// </summary>
        private static readonly Language[] languagesArray = new[]
        {
            LANG_BG,
            LANG_AZ_Latn,
            LANG_CZ,
            LANG_DE,
            LANG_EL,
            LANG_EN,
            LANG_ES,
            LANG_HR,
            LANG_ID,
            LANG_IT,
            LANG_LT,
            LANG_HU,
            LANG_MK,
            LANG_NL,
            LANG_PL,
            LANG_RO,
            LANG_RU,
            LANG_RS_Latn,
            LANG_TR,
            LANG_UZ_Cyrl,
            LANG_UZ_Latn,
            LANG_UA,
        };

        /// <summary>
        /// Returns new copies on each access, so callers can set IsSelected without altering the
        /// shared static instances. The copy constructor copies only Culture, FlagIconFileName and
        /// FullName, and each access allocates 22 objects. The copies aren't the same references as
        /// LANG_EN and the others, so compare them by Culture.
        /// </summary>
        public static Language[] LanguagesArray => languagesArray.Select(x => new Language(x)).ToArray();

        public static void SaveLanguageSettings(Language lang, bool syncWithServer = true)
        {
            var localStorage = DependencyService.Get<ILocalStorage>();
            localStorage.SaveAsync(KEY_LOCALE, lang.Culture);

            if (syncWithServer)
            {
                UserLoginPreferenceServiceHelper.SaveCulture(lang.Culture);
            }
        }

        public static Language GetLanguageSettings()
        {
            var localStorage = DependencyService.Get<ILocalStorage>();
            return GetLanguageSettings(localStorage);
        }

        public static Language GetLanguageSettings(ILocalStorage localStorage)
        {
            // Check locale.
            var culture = System.Convert.ToString(localStorage.Load(KEY_LOCALE));
            // Convert.ToString turns a null stored value into an empty string, which matches no
            // entry. The result is therefore null when nothing was saved or when the saved code is
            // no longer in the catalogue; a match is a fresh copy from LanguagesArray.
            return LanguagesArray.FirstOrDefault(x => x.Culture == culture);
        }

        public static void SetLocale(Language lang, bool sendUpdateNotification = false)
        {
            var localizeService = DependencyService.Get<ILocalizeService>();
            SetLocale(localizeService, lang, sendUpdateNotification);
        }

        public static void SetLocale(ILocalizeService localizeService, Language lang, bool sendUpdateNotification = false)
        {
            // The CultureInfo constructor throws for a name the runtime doesn't recognise, before
            // any culture has been changed. The defaults apply to threads that haven't set their
            // own culture, and MeasureUnits is refreshed only after the culture has changed.
            var ci = new CultureInfo(lang.Culture);
            CultureInfo.DefaultThreadCurrentCulture = ci;
            CultureInfo.DefaultThreadCurrentUICulture = ci;
            localizeService.SetLocale(ci);
            MeasureUnits.Instance.Refresh();

            // InitializeLocalization relies on the false default, so at startup the saved language
            // is applied without sending this notification.
            if (sendUpdateNotification)
            {
                UserPreferencesService.Instance.NotifyUpdated();
            }
        }

        public static void InitializeLocalization()
        {
            // Check locale.
            var lang = GetLanguageSettings();
            // Null means nothing usable was saved, and the cultures are then left as they were.
            if (lang is not null)
            {
                SetLocale(lang);
            }
        }
    }
}
