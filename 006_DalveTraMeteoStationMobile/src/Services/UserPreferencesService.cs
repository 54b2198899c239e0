/*
 * Holds the user's preferences in one shared service. It loads them from the local cache under a
 * fixed key and falls back to built-in defaults when nothing usable is stored. GetInstanceAsync
 * creates the service on first use, and Instance returns null until that has completed. Save
 * writes to the cache, then replaces the in-memory copy and records the update time read by
 * JustUpdated. The static helpers turn a measure type and the unit settings into a unit label,
 * choose a default area unit from a culture name, and report when a conversion needs calibration.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Services.Cache;
using DalveTra.MeteoStation.Mobile.Utility;
using DalveTra.MeteoStation.Web.Models.Enum;
using DalveTra.MeteoStation.Web.Models.Settings;

namespace DalveTra.MeteoStation.Mobile.Services
{
    public class UserPreferencesService
    {
        private const string KEY_PREFERENCES = "key_preferences";
        /// <summary>
        /// Set by NotifyUpdated. Until then it holds DateTime's default value, so JustUpdated is
        /// false.
        /// </summary>
        private DateTime updateTime;
        private static UserPreferencesService instance;
        
        public UserPreferences UserPreferences { get; private set; }

        /// <summary>
        /// True for ten seconds after the last NotifyUpdated call. For example, an update at
        /// 12:00:00 is reported until just before 12:00:10.
        /// </summary>
        public bool JustUpdated => (DateTime.Now - updateTime).TotalSeconds < 10;

        public static UserPreferencesService Instance
        {
            get
            {
                return instance;
            }
        }
        public static async Task<UserPreferencesService> GetInstanceAsync()
        {
            // The cache is read only on the first call; later calls return the same object without
            // reloading.
            if (instance == null)
            {
                var userPrefs = await GetOrDefaultAsync();
                instance = new UserPreferencesService
                {
                    UserPreferences = userPrefs
                };
            }
            return instance;
        }

        private static async Task<UserPreferences> GetOrDefaultAsync()
        {
            UserPreferences userPrefs = null;

            try
            {
                // Load already turns its errors into null, so a null here means nothing valid was
                // stored or loading failed.
                userPrefs = await Load();
            }
            catch
            {
                // ignored
            }

            // The defaults are returned but not saved, so each new process start builds them again
            // from the current date.
            if (userPrefs == null)
            {
                userPrefs = GetDefault();
            }

            return userPrefs;
        }

        public async Task Save(UserPreferences userPreferences)
        {
            // The cache write comes first, so if it throws, the in-memory preferences and update
            // time stay as they were.
            await LocalCache.GetInstance().SetObject(KEY_PREFERENCES, userPreferences);
            UserPreferences = userPreferences;
            NotifyUpdated();
        }
        
        internal void NotifyUpdated()
        {
            updateTime = DateTime.Now;
        }

        public static void Init()
        {
            // Starts loading through ETask.Run and returns without waiting, so Instance can still
            // be null right after this call. Use InitAsync when the caller must wait.
            ETask.Run(async () => await GetInstanceAsync());
        }

        public static async Task InitAsync()
        {
            await GetInstanceAsync();
        }
        
        private static async Task<UserPreferences> Load()
        {
            try
            {
                var preferences = await LocalCache.GetInstance()
                    .GetObject<UserPreferences>(KEY_PREFERENCES);
                // Stored unit settings are validated before use. If the stored object is null,
                // reading its member throws, and the general catch turns that into null.
                preferences.MeasureUnitSettings?.Validate();
                return preferences;
            }
            catch (System.Collections.Generic.KeyNotFoundException)
            {
                // not exist
            }
            catch (Exception)
            {
                // maybe key not exist
            }

            return null;
        }

        private static UserPreferences GetDefault()
        {
            // The default end of the last growing season is 30 days before now and the seeding
            // date is now, both in local time.
            var commonSettingsModel = new CommonSettingsModel
            {
                EndOfLastGrowingSeasonDate = DateTimeOffset.Now.AddDays(-30),
                SeedingDate = DateTimeOffset.Now
            };

            var measureUnitSettingsModel = new MeasureUnitSettingsModel
            {
                PrecipitationUnit = UserPreferences.DefaultPrecipitationUnit,
                TemperatureUnit = UserPreferences.DefaultTemperatureUnit,
                WindSpeedUnit = UserPreferences.DefaultWindSpeedUnit,
                VolumetricContentUnit = UserPreferences.DefaultVolumetricContentUnit,
                AreaUnit = UserPreferences.DefaultAreaUnit
            };

            return new UserPreferences
            {
                MeasureUnitSettings = measureUnitSettingsModel,
                CommonSettings = commonSettingsModel
            };
        }

        /// <summary>
        /// Gets a string with Unit Of Measurement according to the current user preferences
        /// </summary>
        public string GetMeasureUnit(MeasureType measureType)
        {
            // Delegates to the static overload with the current settings, so UserPreferences must
            // already be set.
            return GetMeasureUnit(UserPreferences.MeasureUnitSettings, measureType);
        }

        /// <summary>
        /// Gets a string with Unit Of Measurement according to the given preferences
        /// </summary>
        public static string GetMeasureUnit(MeasureUnitSettingsModel measureUnitSettings, MeasureType measureType)
        {
            // Types in the first group have one fixed unit read from MeasureUnits. The others use
            // the unit the user chose for their family, and any type not listed gives an empty
            // string.
            switch (measureType)
            {
                case MeasureType.RelativeHumidity:
                case MeasureType.WindDirection:
                case MeasureType.Evapotranspiration:
                case MeasureType.AtmosphericPressure:
                case MeasureType.Lightning:
                case MeasureType.SolarIrradiance:                
                case MeasureType.DewPoint:
                case MeasureType.NumberEvents:  
                case MeasureType.Leakage:              
                case MeasureType.AmbientConditions:
                case MeasureType.Moisture:
                case MeasureType.SoilMoisture:
                case MeasureType.WellDepth:
                case MeasureType.WellDrawdown:                
                    return MeasureUnits.Instance.Units[measureType];

                case MeasureType.HydrostaticLevel:
                    return GetUnitOrDefault(MeasureUnits.Instance.HydrostaticLevelUnits, measureUnitSettings.HydrostaticLevelUnit, UserPreferences.DefaultHydrostaticLevelUnit);

                case MeasureType.VolumetricContent:
                    return GetUnitOrDefault(MeasureUnits.Instance.VolumetricContentUnits, measureUnitSettings.VolumetricContentUnit, UserPreferences.DefaultVolumetricContentUnit);

                case MeasureType.SoilTemperatureC:
                case MeasureType.GeneralizationTemperature:
                case MeasureType.AirTemperature:
                    return GetUnitOrDefault(MeasureUnits.Instance.TemperatureUnits, measureUnitSettings.TemperatureUnit, UserPreferences.DefaultTemperatureUnit);

                case MeasureType.RainAccumulation:
                case MeasureType.IntervalRain:
                case MeasureType.SnowAccumulation:
                    return GetUnitOrDefault(MeasureUnits.Instance.PrecipitationUnits, measureUnitSettings.PrecipitationUnit, UserPreferences.DefaultPrecipitationUnit);
                    
                case MeasureType.WindSpeed:                                                        
                    return GetUnitOrDefault(MeasureUnits.Instance.SpeedUnits, measureUnitSettings.WindSpeedUnit, UserPreferences.DefaultWindSpeedUnit);

                case MeasureType.WindDirectionValue:
                    return GetUnitOrDefault(MeasureUnits.Instance.WindDirectionUnits, measureUnitSettings.WindDirectionUnit, UserPreferences.DefaultWindDirectionUnit);

                default:
                    return "";
            }
        }

        private static string GetUnitOrDefault<T>(System.Collections.Generic.Dictionary<T, string> dictionary, T key, T defaultKey)
        {
            // If the user's choice has no label, the default key is used instead, so an unset or
            // unknown enum value still yields the default unit's label. The default key must be in
            // the dictionary, otherwise the indexer throws KeyNotFoundException.
            if (dictionary.ContainsKey(key))
            {
                return dictionary[key];
            }
            return dictionary[defaultKey];
        }

        public static AreaUnit GetAreaUnit(CultureInfo culture)
        {
            return GetAreaUnit(culture.Name);
        }

        /// <summary>
        /// Return the default measurement unit for area - Decare for the Bulgarian culture and Acre for all other cultures.
        /// </summary>
        public static AreaUnit GetAreaUnit(string culture)
        {
            // string.Equals compares the exact culture name, case-sensitively. Any name other than
            // the Bulgarian language's culture gives Acre.
            return  culture.Equals(LanguageUtils.LANG_BG.Culture) ? AreaUnit.Decare : AreaUnit.Acre;
        }

        public bool NeedsCalibrationForConversion(MeasureType measureType)
        {
            // Only a hydrostatic level shown in bar needs calibration; every other type or unit
            // returns false.
            if(measureType == MeasureType.HydrostaticLevel
               && UserPreferences.MeasureUnitSettings.HydrostaticLevelUnit == HydrostaticLevelUnit.Bar)
            {
                return true;
            }

            return false;
        }
    }
}
