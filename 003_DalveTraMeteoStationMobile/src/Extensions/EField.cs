/*
 * Converts the statistics of one field, or of each field in a list, to the user's measure units; a
 * null list, null fields and fields without statistics are skipped.
 */
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Settings;
using System.Collections.Generic;

namespace DalveTra.MeteoStation.Mobile.Extensions;

    public static class EField
    {
        public static MeasureUnitSettingsModel Settings => UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings;

        public static void Convert(this Field model)
        {
            if (model?.Statistics is not null)
            {
                var convertDataService = new ConvertDataService(Settings);
                // Nothing is assigned back here, so any conversion shows only through the
                // statistics object passed in.
                convertDataService.ConvertFieldStatistics(model.Statistics);
            }
        }
        public static void Convert(this IEnumerable<Field> items)
        {
            if (items is not null)
            {
                // One service is built for the whole list, so every field is converted with the
                // same unit settings.
                var convertDataService = new ConvertDataService(Settings);

                foreach (var item in items)
                {
                    if (item?.Statistics is not null)
                    {
                        convertDataService.ConvertFieldStatistics(item.Statistics);
                    }
                }
            }
        }
    }
