/*
 * Keeps the app's user preferences in one lazily created service instance. The preferences are
 * read from the local cache under a single key, and defaults fill in when loading fails or a
 * section is missing. Init, InitBlocking and InitAsync all go through GetInstanceAsync, and
 * Instance stays null until that has finished once. Save writes to the cache, replaces the
 * in-memory copy and stamps the time that JustUpdated checks. Static helpers turn a measure type
 * into a unit label from the user's unit choices, falling back to defaults, and pick an area unit
 * from a culture name.
 */
using DalveTra.MeteoStation.Localization;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Services.Cache;
using DalveTra.MeteoStation.Mobile.Utility;
using DalveTra.MeteoStation.Web.Models.Enum;
using DalveTra.MeteoStation.Web.Models.Settings;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace DalveTra.MeteoStation.Mobile.Services
{
    public class UserPreferencesService
    {
        private const string KEY_PREFERENCES = "key_preferences";

        public UserPreferences UserPreferences { get; private set; }

        private DateTime updateTime;

        /// <summary>
        /// True for ten seconds after NotifyUpdated runs. Before any update, updateTime is
        /// DateTime.MinValue, so this is false.
        /// </summary>
        public bool JustUpdated => (DateTime.Now - updateTime).TotalSeconds < 10;

        private static UserPreferencesService instance;

        public static UserPreferencesService Instance
        {
            get
            {
                // Returns null until GetInstanceAsync has completed at least once, so reading it
                // before initialisation gives null.
                return instance;
            }
        }

        public static async Task<UserPreferencesService> GetInstanceAsync()
        {
            // Once the instance exists, later calls return it without reading the cache again.
            if (instance == null)
            {
                UserPreferences userPref = await GetOrDefaultAsync();
                instance = new UserPreferencesService
                {
                    UserPreferences = userPref
                };
            }

            return instance;
        }

        /// <summary>
        /// Load already swallows its own failures, so a null result here means no usable stored
        /// preferences and the full defaults are used. A non-null result is patched section by
        /// section, so stored unit choices survive even when the common settings are missing, and
        /// the other way round.
        /// </summary>
        private static async Task<UserPreferences> GetOrDefaultAsync()
        {
            UserPreferences userPrefs = null;
            try
            {
                userPrefs = await Load();
            }
            catch (Exception)
            {
            }

            if (userPrefs == null)
            {
                userPrefs = GetDefault();
            }
            else
            {
                if (userPrefs.CommonSettings == null)
                {
                    userPrefs.CommonSettings = GetDefaultCommonSettingsModel();
                }

                if (userPrefs.MeasureUnitSettings == null)
                {
                    userPrefs.MeasureUnitSettings = GetDefaultMeasureUnitSettingsModel();
                }
            }

            return userPrefs;
        }

        /// <summary>
        /// The cache write happens first. If it throws, the in-memory preferences and the update
        /// time stay unchanged.
        /// </summary>
        public async Task Save(UserPreferences userPreferences)
        {
            await LocalCache.GetInstance().SetObject(KEY_PREFERENCES, userPreferences);
            UserPreferences = userPreferences;
            NotifyUpdated();
        }

        /// <summary>
        /// Internal so that other code in the assembly can mark preferences as updated without
        /// saving them.
        /// </summary>
        internal void NotifyUpdated()
        {
            updateTime = DateTime.Now;
        }

        public static void Init()
        {
            // The returned task is discarded, so Init returns without waiting and Instance may
            // still be null right afterwards.
            _ = DalveTra.MeteoStation.Mobile.Extensions.ETask.Run(async () => await GetInstanceAsync());
        }

        public static void InitBlocking()
        {
            // Blocks the calling thread until preferences are loaded; loading runs on the thread
            // pool so its continuations do not need the captured context.
            _ = Task.Run(() => GetInstanceAsync()).GetAwaiter().GetResult();
        }

        /// <summary>
        /// The returned instance is discarded because it is reachable through Instance once this
        /// completes.
        /// </summary>
        public static async Task InitAsync()
        {
            _ = await GetInstanceAsync();
        }

        private static async Task<UserPreferences> Load()
        {
            try
            {
                // A missing key and any other exception both yield null. If the cache returns
                // null, reading MeasureUnitSettings throws NullReferenceException, which the
                // general catch also turns into null. Validate runs only when the unit section
                // exists.
                UserPreferences ret = await LocalCache.GetInstance().GetObject<UserPreferences>(KEY_PREFERENCES);
                ret.MeasureUnitSettings?.Validate();
                return ret;
            }
            catch (KeyNotFoundException)
            {
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static UserPreferences GetDefault()
        {
            var commonSettings = GetDefaultCommonSettingsModel();
            var measureUnitSettings = GetDefaultMeasureUnitSettingsModel();

            return new UserPreferences
            {
                MeasureUnitSettings = measureUnitSettings,
                CommonSettings = commonSettings
            };
        }

        private static MeasureUnitSettingsModel GetDefaultMeasureUnitSettingsModel()
        {
            return new MeasureUnitSettingsModel
            {
                PrecipitationUnit = UserPreferences.DefaultPrecipitationUnit,
                TemperatureUnit = UserPreferences.DefaultTemperatureUnit,
                WindSpeedUnit = UserPreferences.DefaultWindSpeedUnit,
                WindDirectionUnit = UserPreferences.DefaultWindDirectionUnit,
                VolumetricContentUnit = UserPreferences.DefaultVolumetricContentUnit,
                HydrostaticLevelUnit = UserPreferences.DefaultHydrostaticLevelUnit,
                AreaUnit = UserPreferences.DefaultAreaUnit
            };
        }

        private static CommonSettingsModel GetDefaultCommonSettingsModel()
        {
            // Defaults point the seeding date at the most recent 1 September on or before today.
            // For example, in March the year is moved back by one, so seeding is 1 September of
            // last year. The end of the last growing season is then 1 August minus one day, which
            // is 31 July of that year. From September on, the current year is used.
            var currentDate = DateTime.Now.Date;
            if (currentDate.Month < 9)
            {
                currentDate = currentDate.AddYears(-1);
            }

            var seedingDate = new DateTime(currentDate.Year, 9, 1);
            var endOfLastGrowingSeasonDate = seedingDate.AddMonths(-1).AddDays(-1);

            return new CommonSettingsModel
            {
                EndOfLastGrowingSeasonDate = new DateTimeOffset(endOfLastGrowingSeasonDate),
                SeedingDate = new DateTimeOffset(seedingDate)
            };
        }

        public string GetMeasureUnit(MeasureType measureType)
        {
            // Uses the loaded preferences, so it needs MeasureUnitSettings to be non-null.
            // GetOrDefaultAsync ensures that unless Save stored preferences without that section.
            return GetMeasureUnit(measureType, UserPreferences.MeasureUnitSettings);
        }

        public static string GetMeasureUnit(MeasureType measureType, MeasureUnitSettingsModel measureUnitSettings)
        {
            // Temperature, precipitation-like, wind, soil water content and hydrostatic level
            // types follow the user's choice through GetUnitOrDefault. The other listed types have
            // a fixed label looked up by measure type. Any type not listed returns an empty
            // string.
            switch (measureType)
            {
                case MeasureType.AirTemperature:
                case MeasureType.MinimumAirTemperature:
                case MeasureType.MaximumAirTemperature:
                case MeasureType.EarthTemperature:
                case MeasureType.DewPoint:
                case MeasureType.WetBulb:
                    return GetUnitOrDefault(MeasureUnits.Instance.TemperatureUnits, measureUnitSettings.TemperatureUnit, UserPreferences.DefaultTemperatureUnit);
                case MeasureType.AirHumidity:
                case MeasureType.RelativeHumidityMin:
                case MeasureType.RelativeHumidityMax:
                    return MeasureUnits.Instance.Units[measureType];
                case MeasureType.SolarRadiation:
                    return MeasureUnits.Instance.Units[measureType];
                case MeasureType.Precipitation:
                case MeasureType.Irrigation:
                case MeasureType.Evapotranspiration:
                    // Precipitation, Irrigation and Evapotranspiration all share the user's
                    // precipitation unit.
                    return GetUnitOrDefault(MeasureUnits.Instance.PrecipitationUnits, measureUnitSettings.PrecipitationUnit, UserPreferences.DefaultPrecipitationUnit);
                case MeasureType.AirPressure:
                    return MeasureUnits.Instance.Units[measureType];
                case MeasureType.FlowRate:
                    return MeasureUnits.Instance.Units[measureType];
                case MeasureType.WindSpeed:
                    return GetUnitOrDefault(MeasureUnits.Instance.SpeedUnits, measureUnitSettings.WindSpeedUnit, UserPreferences.DefaultWindSpeedUnit);
                case MeasureType.WindDirection:
                    return GetUnitOrDefault(MeasureUnits.Instance.WindDirectionUnits, measureUnitSettings.WindDirectionUnit, UserPreferences.DefaultWindDirectionUnit);
                case MeasureType.Flow:
                    return MeasureUnits.Instance.Units[measureType];
                case MeasureType.SoilWaterContent:
                    return GetUnitOrDefault(MeasureUnits.Instance.VolumetricContentUnits, measureUnitSettings.VolumetricContentUnit, UserPreferences.DefaultVolumetricContentUnit);
                case MeasureType.HydrostaticLevel:
                    return GetUnitOrDefault(MeasureUnits.Instance.HydrostaticLevelUnits, measureUnitSettings.HydrostaticLevelUnit, UserPreferences.DefaultHydrostaticLevelUnit);
                case MeasureType.SoilMedSuction:
                    return MeasureUnits.Instance.Units[measureType];
                // The mixed temperature types follow the same temperature unit choice as air
                // temperature.
                case MeasureType.TemperatureMixed:
                case MeasureType.SoilTemperatureMixed:
                    return GetUnitOrDefault(MeasureUnits.Instance.TemperatureUnits, measureUnitSettings.TemperatureUnit, UserPreferences.DefaultTemperatureUnit);
                case MeasureType.WaterContent:
                    return MeasureUnits.Instance.Units[measureType];
                case MeasureType.LeafWetness:
                case MeasureType.BatteryVoltage:
                case MeasureType.SolarPanelVoltage:
                case MeasureType.SoilConductivity:
                case MeasureType.SoilSalinity:
                case MeasureType.UvIndex:
                    return MeasureUnits.Instance.Units[measureType];
                default:
                    return "";
            }
        }

        /// <summary>
        /// Falls back to the default key when the chosen key is absent, for example a stored value
        /// that has no label. The default key must be present, or the indexer throws
        /// KeyNotFoundException.
        /// </summary>
        private static string GetUnitOrDefault<T>(Dictionary<T, string> dictionary, T key, T defaultKey)
        {
            return dictionary.ContainsKey(key) ? dictionary[key] : dictionary[defaultKey];
        }

        /// <summary>
        /// Get AreaUnit based on cuture
        /// </summary>
        public static AreaUnit GetAreaUnit(CultureInfo culture)
        {
            return GetAreaUnit(culture.Name);
        }

        /// <summary>
        /// Get AreaUnit based on culture
        /// </summary>
        /// <param name="culture">name of culture</param>
        public static AreaUnit GetAreaUnit(string culture)
        {
            // string.Equals compares ordinally and case-sensitively. Only an exact match with
            // LanguageUtils.LANG_BG.Culture yields Decare; any other name, including one cased
            // differently, yields Hectare.
            if (culture.Equals(LanguageUtils.LANG_BG.Culture))
            {
                return AreaUnit.Decare;
            }
            else
            {
                return AreaUnit.Hectare;
            }
        }

        /// <summary>
        /// Only HydrostaticLevel with the BuildingColumn unit returns true. Every other type or
        /// unit returns false.
        /// </summary>
        public bool NeedsCalibrationForConversion(MeasureType measureType)
        {
            if (measureType == MeasureType.HydrostaticLevel)
            {
                if (UserPreferences.MeasureUnitSettings.HydrostaticLevelUnit == HydrostaticLevelUnit.BuildingColumn)
                {
                    return true;
                }
            }

            return false;
        }


    }
}
