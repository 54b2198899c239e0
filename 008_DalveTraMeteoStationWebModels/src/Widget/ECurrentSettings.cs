/*
 * An extension method that gathers the distinct device ids across the given widget settings, or
 * returns an empty sequence when the settings are null.
 */
using System.Collections.Generic;
using System.Linq;

namespace DalveTra.MeteoStation.Web.Models.Widget
{
    public static class ECurrentSettings
    {
        #region Methods

        public static IEnumerable<int> GetDevices(this IEnumerable<CurrentSetting> settings)
        {
            if (settings != null)
                return settings.SelectMany(x => x.Devices).Distinct();
            else
                return Enumerable.Empty<int>();
        }

        #endregion
    }
}
